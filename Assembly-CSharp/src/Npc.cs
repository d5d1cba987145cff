// A non-player character whose death leaves a balloon item.
public class Npc : MovableUnit
{
}
