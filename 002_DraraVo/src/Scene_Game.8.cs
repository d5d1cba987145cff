using UnityEngine;
using lesiam;

public partial class Scene_Game : Scene_Base
{
}
