/*
 * Saves and restores everything needed to run a battle again: the defender's building records, the
 * attacker's soldier, clan-troop, hero and equipment data, the timed op queue and the random
 * seeds. The layout is a short version, the begin and end times, then a run of bodies, each made
 * of a type byte, an int byte count and its payload. GetOpDatas and FillOpDatas carry this layout
 * as zipped bytes. Flush2File and Load2File carry it unzipped in a local file and leave out the
 * clan-troop body. SaveRoleInfo fills the state that the writers read, and both readers finish by
 * reseeding Random in read mode with the first stored seed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Replays
{
  internal class ReplaySaveLoad
  {
    /// <summary>
    /// Written first in every record; a reader that finds any other value skips the times and every
    /// body.
    /// </summary>
    private const short _version = 2;
    public float beginTime;
    public float endTime;
    private Troops _troops;
    private readonly Role _attackRole;
    private readonly Role _defendRole;
    private Queue<ReplayOp> _opQueue;
    /// <summary>
    /// Offset of the open body's size placeholder. Because there is a single field, bodies cannot
    /// nest: each StartWriteBody must be closed by EndWriteBody before the next one starts.
    /// </summary>
    private int _sizePos;
    /// <summary>
    /// Snapshot of the defender's buildings, written as the DefendBuilding body and used to rebuild
    /// the scene on load.
    /// </summary>
    private MsgDataList<Record.RecordBuildingInfo> _buildingRecords = new MsgDataList<Record.RecordBuildingInfo>();

    /// <summary>
    /// Recorded seeds; only index 0 is used to reseed on reset and load.
    /// </summary>
    private readonly List<int> _seedList = new List<int>();

    public ReplaySaveLoad(Role attackRole, Role defendRole)
    {
      _attackRole = attackRole;
      _defendRole = defendRole;
    }

    public void SaveRoleInfo(Queue<ReplayOp> newOpQueue, float st, float et, BattleReport battleReport, HeroInfo heroInfo, EquipmentInfo equipmentInfo)
    {
      beginTime = st;
      endTime = et;
      _opQueue = newOpQueue;
      // Cleared first so that repeated saves do not pile up building records.
      _buildingRecords.Clear();
      List<BuildingBase> buildingList = _defendRole.BuildingList;
      for (int index = 0; index < buildingList.Count; ++index)
      {
        Record.RecordBuildingInfo recordBuildingInfo = new Record.RecordBuildingInfo();
        // Each building writes its current state into a fresh record.
        buildingList[index].SaveToRecord(recordBuildingInfo);
        _buildingRecords.Add(recordBuildingInfo);
      }
      _troops = _attackRole.CreateTroops(_attackRole.CurActiveHeroInfo(), _attackRole.CollectTroopInfos());
      _troops = new Troops(_attackRole);
      // These troops supply the soldier, clan, hero and equipment bodies that GetOpDatas writes.
      troops.InitTroops(battleReport, Level.Instance.PlayerRole.ClanManager.soldierInfoList);
      if (heroInfo != null)
        troops.InitHeroInfo(heroInfo, equipmentInfo);
      _seedList.Clear();
      // Stores the seed from the last Random.Reset; reseeding with it in read mode repeats the
      // same draws, as long as they are requested in the same order.
      _seedList.Add(Random.GetSeed());
    }

    public void Load(SceneReplay sceneReplay)
    {
      // Load2File fills _troops, the building records, the queue and the times that the next two
      // lines use; if the file is missing, they keep their earlier values.
      Load2File();
      _attackRole.InitTroops(_troops);
      sceneReplay.CreateBuildings(_buildingRecords, null);
    }

    public void Load(SceneReplay sceneReplay, byte[] datas)
    {
      // Parses the zipped bytes into the same state that Load2File would produce, including clan
      // troops.
      FillOpDatas(datas);
      _attackRole.InitTroops(_troops);
      sceneReplay.CreateBuildings(_buildingRecords, null);
    }

    public void ResetReplay()
    {
      // Reseeding with the first saved seed in read mode makes the rerun draw the same random
      // values; units, troops and buildings are then returned to their start state.
      Random.Reset(true, _seedList[0]);
      Level.Instance.unitManager.Clear();
      _troops.Reset();
      _defendRole.ResetAllBuilding();
    }

    public Queue<ReplayOp> opQueue
    {
      get
      {
        return _opQueue;
      }
    }

    public Troops troops
    {
      get
      {
        return _troops;
      }
    }

    public byte[] GetOpDatas()
    {
      MemoryStream memoryStream = new MemoryStream();
      try
      {
        // Header: version, then begin and end times, with no body framing.
        RecordHelper.WriteShort(memoryStream, _version);
        RecordHelper.WriteFloat(memoryStream, beginTime);
        RecordHelper.WriteFloat(memoryStream, endTime);

        // write building info
        StartWriteBody(memoryStream, ReplaySaveBodyType.DefendBuilding);
        foreach (Record.RecordBuildingInfo info in this._buildingRecords)
        {
          // A type byte precedes each record. The reader discards it, and records carry no length
          // of their own, so DeSerialize must consume exactly what Serialize wrote.
          RecordHelper.WriteByte(memoryStream, info.BuildingType);
          info.Serialize(memoryStream);
        }
        EndWriteBody(memoryStream);

        // write attacker solider info
        StartWriteBody(memoryStream, ReplaySaveBodyType.AttackSolider);
        List<DropedTroopInfo> troopInfos = _troops.GetTroopInfos();
        for (int i = 0; i < troopInfos.Count; i++)
        {
          // Each troop entry is a type byte, a short count and a level byte, in the order
          // FillOpDatas reads them.
          RecordHelper.WriteByte(memoryStream, troopInfos[i].type);
          RecordHelper.WriteShort(memoryStream, troopInfos[i].number);
          RecordHelper.WriteByte(memoryStream, troopInfos[i].lv);
        }
        EndWriteBody(memoryStream);

        //write ClanSolider info
        StartWriteBody(memoryStream, ReplaySaveBodyType.ClanTroop);
        List<DropedTroopInfo> clanTroopInfos = _troops.GetClanTroopInfos();
        // A null clan list still produces an empty body of size 0. The reader skips it, which
        // leaves clanTroopInfos null.
        if (clanTroopInfos != null)
        {
          for (int i = 0; i < clanTroopInfos.Count; i++)
          {
            RecordHelper.WriteByte(memoryStream, clanTroopInfos[i].type);
            RecordHelper.WriteShort(memoryStream, clanTroopInfos[i].number);
            RecordHelper.WriteByte(memoryStream, clanTroopInfos[i].lv);
          }
        }

        EndWriteBody(memoryStream);

        // write attack hero info
        StartWriteBody(memoryStream, ReplaySaveBodyType.AttackHero);
        HeroInfo heroInfo = _troops.GetHeroInfo();
        // Without a hero the body is empty, and the reader's size check leaves heroInfo null.
        if (heroInfo != null)
          heroInfo.copyToStream(memoryStream);
        EndWriteBody(memoryStream);

        //write equipment info
        StartWriteBody(memoryStream, ReplaySaveBodyType.EpuipInfo);
        EquipmentInfo info2 = _troops.GetEquipmentInfo();
        if (info2 != null)
          info2.CopyToStream(memoryStream);
        EndWriteBody(memoryStream);

        // write op queue
        StartWriteBody(memoryStream, ReplaySaveBodyType.Op);
        // Each op is written as an int code, three position floats, a float time and an int
        // subType; the readers follow the same order.
        foreach (ReplayOp op in _opQueue)
        {
          RecordHelper.WriteInt(memoryStream, (int)op.op);
          RecordHelper.WriteFloat(memoryStream, op.pos.x);
          RecordHelper.WriteFloat(memoryStream, op.pos.y);
          RecordHelper.WriteFloat(memoryStream, op.pos.z);
          RecordHelper.WriteFloat(memoryStream, op.time);
          RecordHelper.WriteInt(memoryStream, op.subType);
        }
        EndWriteBody(memoryStream);

        // write seeds info
        StartWriteBody(memoryStream, ReplaySaveBodyType.Seeds);
        // All seeds are written, though the readers use only the first.
        foreach (int seed in this._seedList)
        {
          RecordHelper.WriteInt(memoryStream, seed);
        }
        EndWriteBody(memoryStream);

        // Copies exactly Length bytes out of the stream, then zips them under the name "OPS",
        // which FillOpDatas must unzip with.
        byte[] buffer = new byte[memoryStream.Length];
        memoryStream.Position = 0;
        memoryStream.Read(buffer, 0, buffer.Length);
        memoryStream.Close();

        // zip it
        return FillZipTool.ZipBytes(buffer, "OPS");
      }
      catch (Exception data)
      {
        // Any failure while writing is logged and the method returns null instead of throwing.
        DebugLog.LogError(data.Data);
      }
      return null;
    }

    public void FillOpDatas(byte[] datas)
    {
      //unzip it
      datas = FillZipTool.UnZipBytes(datas, "OPS");

      // The locals below stay null for any body that is absent or empty.
      using (MemoryStream memoryStream = new MemoryStream(datas))
      {
        List<DropedTroopInfo> troopInfos = null;
        HeroInfo heroInfo = null;
        EquipmentInfo equipmentInfo = null;
        List<DropedTroopInfo> clanTroopInfos = null;
        // Captured once as the loop bound for reading bodies.
        int length = (int)memoryStream.Length;
        short version = RecordHelper.ReadShort(memoryStream);
        // On a version mismatch the times are not read and the loop below never runs, so only the
        // rebuilt troops and the reseed after the loop take effect.
        if (version == _version)
        {
          beginTime = RecordHelper.ReadFloat(memoryStream);
          endTime = RecordHelper.ReadFloat(memoryStream);
        }
        while (version == _version && memoryStream.Position < length)
        {
          try
          {
            ReplaySaveBodyType type;
            int size = StartReadBody(memoryStream, out type);
            // A zero-size body has nothing to parse; its header has already been read, so the next
            // pass starts at the next body.
            if (size > 0)
            {
              // For example, if the body header ends at position 50 and size is 20, the payload
              // runs up to 70.
              long streamEndPosition = memoryStream.Position + size;
              switch (type)
              {
                case ReplaySaveBodyType.DefendBuilding:
                  _buildingRecords = new MsgDataList<Record.RecordBuildingInfo>();
                  while (memoryStream.Position < streamEndPosition)
                  {
                    // Discards the type byte that GetOpDatas writes before each record.
                    RecordHelper.ReadByte(memoryStream);	// ignore buildingType
                    Record.RecordBuildingInfo info = new Record.RecordBuildingInfo();
                    info.DeSerialize(memoryStream);
                    _buildingRecords.Add(info);
                  }
                  break;
                case ReplaySaveBodyType.AttackSolider:
                  troopInfos = new List<DropedTroopInfo>();
                  while (memoryStream.Position < streamEndPosition)
                  {
                    // C# evaluates arguments left to right, so the reads happen as byte, short,
                    // byte, which is the order they were written.
                    DropedTroopInfo info2 = new DropedTroopInfo(RecordHelper.ReadByte(memoryStream), RecordHelper.ReadShort(memoryStream), RecordHelper.ReadByte(memoryStream));
                    troopInfos.Add(info2);
                  }
                  break;
                case ReplaySaveBodyType.ClanTroop:
                  clanTroopInfos = new List<DropedTroopInfo>();
                  while (memoryStream.Position < streamEndPosition)
                  {
                    DropedTroopInfo info2 = new DropedTroopInfo(RecordHelper.ReadByte(memoryStream), RecordHelper.ReadShort(memoryStream), RecordHelper.ReadByte(memoryStream));
                    clanTroopInfos.Add(info2);
                  }
                  break;
                case ReplaySaveBodyType.AttackHero:
                  heroInfo = new HeroInfo();
                  heroInfo.fill(memoryStream);
                  break;
                case ReplaySaveBodyType.EpuipInfo:
                  equipmentInfo = new EquipmentInfo();
                  equipmentInfo.Fill(memoryStream);
                  break;
                case ReplaySaveBodyType.Op:
                  _opQueue = new Queue<ReplayOp>();
                  while (memoryStream.Position < streamEndPosition)
                  {
                    ReplayOp replayOp = new ReplayOp();
                    // Field order here must match the op writer: code, x, y, z, time, subType.
                    replayOp.op = (OpType)RecordHelper.ReadInt(memoryStream);
                    replayOp.pos.x = RecordHelper.ReadFloat(memoryStream);
                    replayOp.pos.y = RecordHelper.ReadFloat(memoryStream);
                    replayOp.pos.z = RecordHelper.ReadFloat(memoryStream);
                    replayOp.time = RecordHelper.ReadFloat(memoryStream);
                    replayOp.subType = RecordHelper.ReadInt(memoryStream);
                    this._opQueue.Enqueue(replayOp);
                  }
                  break;
                case ReplaySaveBodyType.Seeds:
                  _seedList.Clear();
                  while (memoryStream.Position < streamEndPosition)
                  {
                    _seedList.Add(RecordHelper.ReadInt(memoryStream));
                  }
                  break;
              }
              // Seeking to the computed end keeps the stream aligned when a case reads less than
              // the body or the type matches no case.
              memoryStream.Seek(streamEndPosition, SeekOrigin.Begin);
            }
          }
          catch (Exception e)
          {
            // A parse error stops reading, and the bodies already parsed are kept.
            DebugLog.LogError(e);
            break;
          }
        }
        memoryStream.Close();
        // A new Troops is built from whatever was parsed; soldiers are set up only when a soldier
        // body was present, with the clan list possibly null.
        _troops = new Troops(_attackRole);
        if (troopInfos != null)
        {
          _troops.InitSoldierTroops(troopInfos, clanTroopInfos);
        }
        if (heroInfo != null)
        {
          _troops.InitHeroInfo(heroInfo, equipmentInfo);
        }
        // Reseeds in read mode so that playback repeats the recorded random draws.
        Random.Reset(true, this._seedList[0]);
      }
    }

    public void Flush2File()
    {
      string path;
      // In the editor the file goes into the project's Resources as Replay.txt; otherwise it goes
      // under the persistent data path as Replay.rep. Load2File picks the same path.
      if (Application.isEditor)
        path = Application.dataPath + "/Resources/Replay.txt";
      else
        path = Application.persistentDataPath + "/Replay.rep";
      FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
      stream.SetLength(0);

      // Same layout as GetOpDatas, but with no ClanTroop body and no zipping, so Load2File reads
      // it directly.
      MemoryStream memoryStream = new MemoryStream();
      RecordHelper.WriteShort(memoryStream, _version);
      RecordHelper.WriteFloat(memoryStream, beginTime);
      RecordHelper.WriteFloat(memoryStream, endTime);

      // write building info
      StartWriteBody(memoryStream, ReplaySaveBodyType.DefendBuilding);
      foreach (Record.RecordBuildingInfo info in this._buildingRecords)
      {
        RecordHelper.WriteByte(memoryStream, info.BuildingType);
        info.Serialize(memoryStream);
      }
      EndWriteBody(memoryStream);

      // write attacker solider info
      StartWriteBody(memoryStream, ReplaySaveBodyType.AttackSolider);
      List<DropedTroopInfo> troopInfos = _troops.GetTroopInfos();
      for (int i = 0; i < troopInfos.Count; i++)
      {
        RecordHelper.WriteByte(memoryStream, troopInfos[i].type);
        RecordHelper.WriteShort(memoryStream, troopInfos[i].number);
        RecordHelper.WriteByte(memoryStream, troopInfos[i].lv);
      }
      EndWriteBody(memoryStream);

      // write attack hero info
      StartWriteBody(memoryStream, ReplaySaveBodyType.AttackHero);
      HeroInfo heroInfo = _troops.GetHeroInfo();
      if (heroInfo != null)
        heroInfo.copyToStream(memoryStream);
      EndWriteBody(memoryStream);

      //write equipment info
      StartWriteBody(memoryStream, ReplaySaveBodyType.EpuipInfo);
      EquipmentInfo info2 = _troops.GetEquipmentInfo();
      if (info2 != null)
        info2.CopyToStream(memoryStream);
      EndWriteBody(memoryStream);

      // write op queue
      StartWriteBody(memoryStream, ReplaySaveBodyType.Op);
      foreach (ReplayOp op in _opQueue)
      {
        RecordHelper.WriteInt(memoryStream, (int)op.op);
        RecordHelper.WriteFloat(memoryStream, op.pos.x);
        RecordHelper.WriteFloat(memoryStream, op.pos.y);
        RecordHelper.WriteFloat(memoryStream, op.pos.z);
        RecordHelper.WriteFloat(memoryStream, op.time);
        RecordHelper.WriteInt(memoryStream, op.subType);
      }
      EndWriteBody(memoryStream);

      // write seeds info
      StartWriteBody(memoryStream, ReplaySaveBodyType.Seeds);
      foreach (int seed in this._seedList)
      {
        RecordHelper.WriteInt(memoryStream, seed);
      }
      EndWriteBody(memoryStream);
      // Writing only up to Length skips the unused tail of the memory stream's buffer.
      stream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
      memoryStream.Close();

      stream.Close();
    }

    private void Load2File()
    {
      string path;
      if (Application.isEditor)
        path = Application.dataPath + "/Resources/Replay.txt";
      else
        path = Application.persistentDataPath + "/Replay.rep";
      // When the file is missing, only a warning is logged, and times, troops, queue and seeds
      // keep their earlier values.
      if (File.Exists(path))
      {
        List<DropedTroopInfo> troopInfos = null;
        HeroInfo heroInfo = null;
        EquipmentInfo equipmentInfo = null;

        FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
        int length = (int)stream.Length;
        byte[] datas = new byte[length];
        stream.Read(datas, 0, length);
        using (MemoryStream memoryStream = new MemoryStream(datas))
        {
          short version = RecordHelper.ReadShort(memoryStream);
          if (version == _version)
          {
            beginTime = RecordHelper.ReadFloat(memoryStream);
            endTime = RecordHelper.ReadFloat(memoryStream);
          }
          // The body loop matches the one in FillOpDatas.
          while (version == _version && memoryStream.Position < length)
          {
            try
            {
              ReplaySaveBodyType type;
              int size = StartReadBody(memoryStream, out type);
              if (size > 0)
              {
                long streamEndPosition = memoryStream.Position + size;
                // There is no ClanTroop case here; such a body would be passed over by the seek
                // below.
                switch (type)
                {
                  case ReplaySaveBodyType.DefendBuilding:
                    _buildingRecords = new MsgDataList<Record.RecordBuildingInfo>();
                    while (memoryStream.Position < streamEndPosition)
                    {
                      RecordHelper.ReadByte(memoryStream);	// ignore buildingType
                      Record.RecordBuildingInfo info = new Record.RecordBuildingInfo();
                      info.DeSerialize(memoryStream);
                      _buildingRecords.Add(info);
                    }
                    break;

                  case ReplaySaveBodyType.AttackSolider:
                    troopInfos = new List<DropedTroopInfo>();
                    while (memoryStream.Position < streamEndPosition)
                    {
                      DropedTroopInfo info2 = new DropedTroopInfo(RecordHelper.ReadByte(memoryStream), RecordHelper.ReadShort(memoryStream), RecordHelper.ReadByte(memoryStream));
                      troopInfos.Add(info2);
                    }
                    break;

                  case ReplaySaveBodyType.AttackHero:
                    heroInfo = new HeroInfo();
                    heroInfo.fill(memoryStream);
                    break;
                  case ReplaySaveBodyType.EpuipInfo:
                    equipmentInfo = new EquipmentInfo();
                    equipmentInfo.Fill(memoryStream);
                    break;
                  case ReplaySaveBodyType.Op:
                    this._opQueue = new Queue<ReplayOp>();
                    while (memoryStream.Position < streamEndPosition)
                    {
                      ReplayOp replayOp = new ReplayOp();
                      replayOp.op = (OpType)RecordHelper.ReadInt(memoryStream);
                      replayOp.pos.x = RecordHelper.ReadFloat(memoryStream);
                      replayOp.pos.y = RecordHelper.ReadFloat(memoryStream);
                      replayOp.pos.z = RecordHelper.ReadFloat(memoryStream);
                      replayOp.time = RecordHelper.ReadFloat(memoryStream);
                      replayOp.subType = RecordHelper.ReadInt(memoryStream);
                      this._opQueue.Enqueue(replayOp);
                    }
                    break;

                  case ReplaySaveBodyType.Seeds:
                    this._seedList.Clear();
                    while (memoryStream.Position < streamEndPosition)
                    {
                      this._seedList.Add(RecordHelper.ReadInt(memoryStream));
                    }
                    break;
                }
                memoryStream.Seek(streamEndPosition, SeekOrigin.Begin);
              }
            }
            catch (Exception)
            {
              DebugLog.LogError("xxxxxxxx");
              break;
            }
          }
          memoryStream.Close();
        }
        stream.Close();
        _troops = new Troops(_attackRole);
        if (troopInfos != null)
        {
          // The clan list is null because this file format carries no clan body.
          _troops.InitSoldierTroops(troopInfos, null);
        }
        if (heroInfo != null)
        {
          _troops.InitHeroInfo(heroInfo, equipmentInfo);
        }
        // Reseeds in read mode with the first stored seed, as FillOpDatas does.
        Random.Reset(true, this._seedList[0]);
      }
      else
      {
        DebugLog.LogWarning("Replay::Load2File() opening file failed: " + path);
      }
    }

    /// <summary>
    /// Each member is stored as a byte of its ordinal, so existing members must keep their
    /// positions for saved data to decode the same way.
    /// </summary>
    private enum ReplaySaveBodyType
    {
      DefendBuilding,
      AttackSolider,
      AttackHero,
      Op,
      Seeds,
      EpuipInfo,
      ClanTroop
    }

    private void StartWriteBody(MemoryStream stream, ReplaySaveBodyType bodyType)
    {
      // Writes the type, remembers where the size goes, and writes a zero placeholder for
      // EndWriteBody to patch.
      RecordHelper.WriteByte(stream, (byte)bodyType);
      this._sizePos = (int)stream.Position;
      RecordHelper.WriteInt(stream, 0);
    }

    private void EndWriteBody(MemoryStream stream)
    {
      int posEnd = (int)stream.Position;
      // Payload size leaves out the 4-byte size field: a placeholder at 10 with the stream at 34
      // gives 34 - 10 - 4 = 20.
      int size = (int)stream.Position - this._sizePos - 4;
      stream.Seek(this._sizePos, SeekOrigin.Begin);
      RecordHelper.WriteInt(stream, size);
      // Returns to the end so the next write follows this body.
      stream.Seek(posEnd, SeekOrigin.Begin);
    }

    private int StartReadBody(MemoryStream stream, out ReplaySaveBodyType bodyType)
    {
      // Neither the type nor the size is checked; the caller relies on size to find where the body
      // ends.
      bodyType = (ReplaySaveBodyType)RecordHelper.ReadByte(stream);
      int size = RecordHelper.ReadInt(stream);
      return size;
    }
  }
}
