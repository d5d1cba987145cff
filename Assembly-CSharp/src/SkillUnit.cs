/*
 * Pairs a skill resource, looked up by ID, with a level and exposes its description.
 */
using UnityEngine;


public class SkillUnit{
	public ResourceSkill resource;
	public int level;
	
	public SkillUnit(int dataID,int level){
		resource = ResourceManager.Get().getSkillByID(dataID);
		this.level = level;
	}
	
	public string getDescription(){
		return resource.desc;
	}
}
