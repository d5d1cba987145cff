/*
 * Base for timed buffs: update subtracts dt from the remaining time, and isValid is true while it
 * stays above zero. start and destroy are empty hooks for subclasses.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BuffBase{
	public MovableUnit unit;
	public ObscuredInt dataID;
	public ObscuredFloat time;//残り時間

	public bool isDefaultBuff;

	protected BuffBase(MovableUnit unit,int dataID,float time){
		this.unit = unit;
		this.dataID = dataID;
		this.time = time;
	}
	
	public bool isValid(){
		return time > 0;
	}

	public virtual void update(float dt){
		time -= dt;
	}
	
	public virtual void start(){}
	
	public virtual void destroy(){}
}

//攻撃などの発動時間のみのバフ
public class BuffDefault : BuffBase{
	public BuffDefault(MovableUnit unit,int dataID,float time):
		base(unit,dataID,time){
	}
}
