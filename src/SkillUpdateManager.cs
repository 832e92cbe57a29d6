/*
 * Runs each registered skill's Update every frame and applies registrations and removals only
 * after that loop. This lets a skill add or remove itself from inside its own Update without
 * changing the list being enumerated.
 */
using System.Collections;

class SkillUpdateManager
{
    readonly ArrayList newInsertList = new ArrayList();
    readonly ArrayList newRemoveList = new ArrayList();

    readonly ArrayList skillList = new ArrayList();

    public SkillUpdateManager()
    {
    }

    public ArrayList GetList()
    {
        return skillList;
    }

    /// <summary>
    /// Pending removals are applied first, then insertions. A skill both registered and removed in
    /// the same frame stays in the list: its removal finds nothing, and its insertion then
    /// succeeds.
    /// </summary>
    public void Update(float td)
    {
        foreach (SkillBase obj in skillList)
        {
            obj.Update(td);
        }
        if (newRemoveList.Count > 0)
        {
            for (int i = 0; i < newRemoveList.Count; ++i)
            {
                object n = newRemoveList[i];
                skillList.Remove(n);
                skillList.TrimToSize();
            }
            newRemoveList.Clear();
        }
        if (newInsertList.Count > 0)
        {
            for (int i = 0; i < newInsertList.Count; ++i)
            {
                object n = newInsertList[i];

                if (skillList.Contains(n))
                    continue;
                // New skills go to the front, so they run before older ones next frame. A skill
                // already present is not inserted twice.
                skillList.Insert(0, n);
            }
            newInsertList.Clear();
        }
    }

    public void OnDrawGizmos()
    {
        foreach (SkillBase m in skillList)
        {
            m.OnGizmos();
        }
    }

    public void registInupdateManager(SkillBase skill)
    {
        newInsertList.Add(skill);
    }

    public void removeInupdateManager(SkillBase skill)
    {
        if (newRemoveList.Contains(skill))
            return;

        newRemoveList.Add(skill);
    }

    public bool IsSelectOn(UnitManager.SelType sel, int sub)
    {
        return Level.Instance.unitManager.IsSelectOn(sel, sub);
    }

    public int GetSelectSubType()
    {
        return Level.Instance.unitManager.GetSelectSubType();
    }
}
