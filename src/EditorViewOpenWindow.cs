/*
 * Lets the editor pick a map file and load it into the scene. OnSubmit lists the .txt files in a
 * folder under the project's Resources directory, and picking a row copies its name into the
 * fileName label. OnOpen then loads that file as a BuildingMap, replaces all buildings with the
 * file's buildings, and recreates sundries in an edit scene. OnSubmit has to run before OnOpen,
 * because it is the only place _filePath is set.
 */
using System.IO;
using System.Collections.Generic;
using AutoGenerate.Type;

internal class EditorViewOpenWindow : ViewBase
{
    public UILabel fileName;
    public UILabel filePath;

    public ItemButton btnOpen;

    public EditorPanelFileList fileList;

    private string _fileName;
    private string _filePath;

    private readonly List<ItemDataBase> _datas = new List<ItemDataBase>();

    protected override void Init()
    {
        base.Init();
        btnOpen.SetBtnCallback(0, OnOpen);
        filePath.text = "MapData";
    }

    void OnSubmit()
    {
        _datas.Clear();
        // The folder is dataPath + "/Resources/" + the label text without its last character; for
        // example, "MapData1" gives .../Resources/MapData. The label must hold at least one
        // character, or Substring throws.
        _filePath = UnityEngine.Application.dataPath + "/Resources/" + filePath.text.Substring(0, filePath.text.Length - 1);
        if (Directory.Exists(_filePath))
        {
            var files = Directory.GetFiles(_filePath, "*.txt");
            if (files.Length > 0)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    var data = new EditorItemListButtonData();
                    data.idx = i;
                    var str = files[i];
                    // The file name after the folder's separator. Without one, LastIndexOf returns
                    // -1, the +1 makes it 0, and the full path is kept, so the check below never
                    // fires.
                    var idx = str.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                    if (idx < 0)
                    {
                        idx = 0;
                    }
                    data.txt = str.Substring(idx);
                    data.del = OnSelFile;
                    _datas.Add(data);
                }
            }
        }
        fileList.RefreshItemsByData(_datas, false);
    }

    void OnClose(int idx)
    {
        UIManager.Instance.EnterView(typeof(EditorViewInterface));
    }

    void OnOpen(int idx)
    {
        // The path is built from the label, so a typed name works as well as a picked one.
        _fileName = _filePath + "/" + fileName.text;
        var map = new BuildingMap();
        var list = map.Load(_fileName);
        // Existing buildings are removed before the file's buildings are built, so the scene ends
        // up holding only the loaded map.
        Level.Instance.PlayerRole.RemoveAllBuilding();
        foreach (var item in list)
        {
            Record.RecordBuildingInfo infor;
            Record.RecordResourceProducing producingInfor;
            item.FillRecord(out infor, out producingInfor);
            // When BuildABuilding returns null, that record gets no producing state, and the loop
            // moves on to the next record.
            var building = Level.Instance.gameScene.BuildABuilding(infor);
            if (building != null)
            {
                building.ReadFuncRecord(producingInfor);
                building.buildingRecord = item;
            }
        }

        // Sundries are cleared in any scene but recreated only when the scene is a SceneEdit.
        Level.Instance.PlayerRole.SundriesManager.Clean();
        var scene = Level.Instance.gameScene as SceneEdit;
        if (scene)
        {
            foreach (var item in map.sundryRecords)
            {
                Level.Instance.PlayerRole.SundriesManager.CreateSundry(Level.Instance.PlayerRole, scene.TileMap, item.position, item.type);
            }
        }


        UIManager.Instance.EnterView(typeof(EditorViewInterface));
    }

    void OnSelFile(int idx)
    {
        // idx is the data.idx assigned in OnSubmit, which equals the row's position in _datas.
        fileName.text = (_datas[idx] as EditorItemListButtonData).txt;
        _fileName = _filePath + "/" + fileName.text;
    }
}
