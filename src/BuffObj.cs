/*
 * Timed buff on a hero. Update adds up elapsed time and asks the hero to remove the buff by its
 * type once the time reaches totalLastTime, and a refresh restarts the clock. When lq is set, a
 * sprite prefab is loaded and kept at the hero's screen position plus an offset, with a BuffObj
 * component pointing back to the buff; onRemove destroys that sprite.
 */
using UnityEngine;


internal class BuffBase{
	private BuffObj _buffObj;
  
    protected HeroBase father;

    public float DamagePerAttackMulti = 0;

    //for shield
    public int ShieldNumber = 0;


    public float totalLastTime = 0;
    float currentLastTime = 0;

    protected bool lq = false;
        
    public BuffBase(HeroBase hero, float lastTime)
    {
        father = hero;
        // lq is read here in the base constructor, so the sprite is created only if lq is true at
        // this point.
        if(lq)
            CreateSpriteAnimation();
        totalLastTime = lastTime;
    }

	public void Update(float dt)
    {
        if (_buffObj != null)
        {
            _buffObj.gameObject.transform.position = this.father.screenPos + offsetFromFather();
        }
		currentLastTime += dt;
		if(currentLastTime >= totalLastTime)
		{
			// 引起remove
			father.removeBuff(this.GetType());
		}
    }
    void CreateSpriteAnimation()
    {
        // The resource path is the folder plus the name; by default this is
        // Unit/Soldiers/tkData/Sprite/Soldier1.
        GameObject temp = Resources.Load(this.UnitResourcePath + this.UnitResourceName) as GameObject;
        DebugLog.Log(this.UnitResourcePath + this.UnitResourceName);
        GameObject gameObj = Object.Instantiate(temp) as GameObject;
        _buffObj = gameObj.AddComponent<BuffObj>();
        _buffObj.buff = this;
        gameObj.transform.position = this.father.screenPos + offsetFromFather();
    }

	public virtual void refeshLastTime(float time)
	{
        // The longer duration is kept: a total of 5 refreshed with 3 stays 5, and refreshed with 8
        // becomes 8. Elapsed time resets either way.
        totalLastTime = totalLastTime > time ? totalLastTime : time;
		currentLastTime = 0;
	}
    protected virtual Vector3 offsetFromFather()
    {
        return Vector3.zero;
    }
    protected virtual string UnitResourceName
    {
        get { return "Soldier1"; }
    }

    protected virtual string UnitResourcePath
    {
        get { return "Unit/Soldiers/tkData/Sprite/"; }
    }

    public virtual void onRemove()
    {
        if (_buffObj != null)
            Object.Destroy(_buffObj.gameObject);
    }
    public virtual void OnRefesh()
    {
        // Restarts the buff with its current duration.
        refeshLastTime(totalLastTime);
    }
}

/// <summary>
/// Back-reference from the sprite object to its buff. Its Update does nothing; BuffBase.Update
/// moves the sprite.
/// </summary>
internal class BuffObj : MonoBehaviour{
    public BuffBase buff;
    void Update()
    {
    }
}
