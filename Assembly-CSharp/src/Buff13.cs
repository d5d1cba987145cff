/// <summary>
/// Adds nothing beyond BuffBase's countdown of the remaining time.
/// </summary>
public class Buff13 : BuffBase{
	public Buff13(MovableUnit unit,int dataID,float time):
	base(unit,dataID,time){
	}
}
