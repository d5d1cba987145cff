using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using lesiam;

// The field a round is played on: the loaded map, its objects and the item tiles put on it.
// Positions are game positions: pixels from the map's top left, 32 to a cell.
public class Terrain2D : MonoBehaviour
{
	public class ItemTile
	{
		public ResourceItemTile data;
		public Vector2 gamePosition;
		public int scaleX = -1;
		public int scaleY = -1;
		public ItemTileRenderer renderer;

		public ItemTile(int tileID)
		{
			data = ResourceManager.Get().itemTiles[tileID];
		}

		public bool isEffectNow
		{
			get { return data.IsEffectNow(Scene_Game.Get().room.roomTime); }
		}

		public List<Vector2> effectPosList
		{
			get { return data.GetEffectPosList(Scene_Game.Get().room.roomTime); }
		}

		public void AdjustRendererPos()
		{
			if (renderer != null)
				renderer.gamePosition = gamePosition;
		}

		// The tile takes its new cell at once; the renderer slides there.
		public void MakePush(Vector2 from, Vector2 dir, int speed)
		{
			Terrain2D terrain = Scene_Game.Get().terrain;
			terrain.SetItemTile(from, null, true);
			gamePosition = from + dir * 32f;
			terrain.SetItemTile(gamePosition, this, true);
			if (renderer != null)
				renderer.MakePush(dir, speed);
		}
	}

	// On running maps a unit stops as soon as its input ends, mid-step.
	private const int FLAG_RUNNING_MAP = 1;
	private const string NPC_PREFIX = "NPC";
	private const string ENEMY_PREFIX = "ENEMY";

	private static readonly Dictionary<string, MapData> _mapCash = new Dictionary<string, MapData>();

	public int dataID;
	public int fieldID;
	public int level;
	public MapData mapData;

	private int _flags;
	private ItemTile[,] _itemTiles = new ItemTile[0, 0];
	private readonly List<ItemTile> _putTiles = new List<ItemTile>();
	private readonly Dictionary<string, GameObject> _mapObjects = new Dictionary<string, GameObject>();

	public FollowCamera followCamera
	{
		get { return Scene_Game.Get().followCamera; }
	}

	public SpawnPool itemTilePool
	{
		get { return PoolManager.Pools["ItemTile"]; }
	}

	public float mapHeight
	{
		get { return mapData == null ? 0f : mapData.mHeight * 32f; }
	}

	// In client space, where y grows upward; empty until a map is loaded (the camera reads it from the scene's first
	// frame).
	public Rect mapBounds
	{
		get { return mapData == null ? new Rect() : new Rect(0f, 0f, mapData.mWidth * 32f, mapHeight); }
	}

	// Maps are read once per file and kept until ResetMapCash.
	public void Load(int mapID, int level, bool createNPC, bool createEnemy)
	{
		ResourceMap res = ResourceManager.Get().getMapByID(mapID);
		if (!_mapCash.TryGetValue(res.fileName, out mapData))
		{
			mapData = new MapData(res.fileName);
			_mapCash[res.fileName] = mapData;
		}
		dataID = mapID;
		this.level = level;
		_flags = res.isRunningMap ? FLAG_RUNNING_MAP : 0;
		ClearItemTiles();
		_itemTiles = new ItemTile[mapData.mHeight, mapData.mWidth];
		foreach (GameObject go in _mapObjects.Values)
			Destroy(go);
		_mapObjects.Clear();
		for (int i = 0; i < mapData.mObjects.Count; i++)
			MakeMapObject(mapData.mObjects[i]);
		followCamera.terrain = this;
		if (createNPC || createEnemy)
			SpawnUnits(createNPC, createEnemy);
	}

	// Each object is a trigger the units walk into.
	private void MakeMapObject(MapData.MapObject obj)
	{
		GameObject go = new GameObject(obj.name);
		go.transform.SetParent(transform, false);
		go.transform.localPosition = Utility.ToClientPos(new Vector3(obj.x, obj.y, 0f));
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(obj.width, obj.height);
		box.offset = new Vector2((obj.width - 32f) / 2f, -(obj.height - 32f) / 2f);
		go.AddComponent<MapObjectTrigger>().mObject = obj;
		if (!_mapObjects.ContainsKey(obj.name))
			_mapObjects.Add(obj.name, go);
	}

	// Offline rounds take their NPCs and enemies from objects named NPC<unit id> and ENEMY<unit id>.
	private void SpawnUnits(bool createNPC, bool createEnemy)
	{
		ModeManager_Offline offline = Scene_Game.Get().room.modeManager as ModeManager_Offline;
		for (int i = 0; i < mapData.mObjects.Count; i++)
		{
			MapData.MapObject obj = mapData.mObjects[i];
			int id;
			if (createEnemy && obj.name.StartsWith(ENEMY_PREFIX) && int.TryParse(obj.name.Substring(ENEMY_PREFIX.Length), out id))
				offline.CreateUnit(id, 1, obj.x, obj.y);
			else if (createNPC && obj.name.StartsWith(NPC_PREFIX) && int.TryParse(obj.name.Substring(NPC_PREFIX.Length), out id))
				offline.CreateUnit(id, 0, obj.x, obj.y);
		}
	}

	public void HandleTField(TField field)
	{
		fieldID = field.dataID;
	}

	public void HandleFieldUpdated(TField field)
	{
		HandleTField(field);
	}

	public void ResetMapCash()
	{
		_mapCash.Clear();
	}

	public bool HasFlags(int flags)
	{
		return (_flags & flags) == flags;
	}

	public GameObject GetMapObjectByName(string name)
	{
		GameObject go;
		return _mapObjects.TryGetValue(name, out go) ? go : null;
	}

	public Vector3 GetObjectPos(string name)
	{
		MapData.MapObject obj = mapData.GetObjectByName(name);
		return obj == null ? Vector3.zero : Utility.ToClientPos(new Vector3(obj.x, obj.y, 0f));
	}

	private bool ToCell(Vector2 gamePos, out int x, out int y)
	{
		x = (int)(gamePos.x / 32f);
		y = (int)(gamePos.y / 32f);
		return mapData != null && x >= 0 && y >= 0 && x < mapData.mWidth && y < mapData.mHeight;
	}

	public ItemTile GetItemTile(Vector2 gamePos)
	{
		int x, y;
		return ToCell(gamePos, out x, out y) ? _itemTiles[y, x] : null;
	}

	public void SetItemTile(Vector2 gamePos, ItemTile tile, bool replace)
	{
		int x, y;
		if (ToCell(gamePos, out x, out y) && (replace || _itemTiles[y, x] == null))
			_itemTiles[y, x] = tile;
	}

	// The tile whose collider (colliderSizeX cells centred on it, colliderSizeY cells up) holds the position.
	public ItemTile CollideItemTile(Vector2 gamePos)
	{
		int x, y;
		if (!ToCell(gamePos, out x, out y))
			return null;
		for (int i = 0; i < _putTiles.Count; i++)
		{
			ItemTile tile = _putTiles[i];
			int left = (int)(tile.gamePosition.x / 32f) - tile.data.colliderSizeX / 2;
			int bottom = (int)(tile.gamePosition.y / 32f);
			if (x >= left && x < left + tile.data.colliderSizeX && y <= bottom && y > bottom - tile.data.colliderSizeY)
				return tile;
		}
		return null;
	}

	public bool IsCollideWith(MovableUnit unit, int gridX, int gridY)
	{
		if (mapData == null || gridX < 0 || gridY < 0 || gridX >= mapData.mWidth || gridY >= mapData.mHeight)
			return true;
		if (!mapData.mMovables[gridY, gridX])
			return true;
		ItemTile tile = _itemTiles[gridY, gridX];
		return tile != null && !CanWalk(unit, tile.data);
	}

	public bool IsMovable(MovableUnit unit, Vector2 dir)
	{
		Vector2 grid = unit.gridPos;
		return !IsCollideWith(unit, (int)(grid.x + dir.x), (int)(grid.y + dir.y));
	}

	// In mode 37 the exit lets through the player who holds the key.
	private bool CanWalk(MovableUnit unit, ResourceItemTile data)
	{
		if (data.canWalk != 0)
			return true;
		ModeManager37 mode37 = Scene_Game.Get().room.modeManager as ModeManager37;
		return data.canWalkMission == ResourceItemTile.CanWalkMission.Mode37HaveKey && unit.isMe && mode37 != null && mode37.playerHasKey;
	}

	// A tile put on a cell replaces the tile there; a tile marked onlyOne also removes its copies.
	public void PutItemTile(Vector2 position, int tileID, bool makeRenderer, int scaleX = -1, int scaleY = -1)
	{
		ItemTile tile = new ItemTile(tileID);
		tile.gamePosition = position;
		tile.scaleX = scaleX;
		tile.scaleY = scaleY;
		for (int i = _putTiles.Count - 1; i >= 0; i--)
		{
			ItemTile old = _putTiles[i];
			if ((tile.data.onlyOne && old.data.id == tileID) || old == GetItemTile(position))
				RemoveItemTile(old);
		}
		SetItemTile(position, tile, true);
		_putTiles.Add(tile);
		if (makeRenderer && tile.data.visible)
		{
			tile.renderer = itemTilePool.Spawn("ItemTile").GetComponent<ItemTileRenderer>();
			tile.renderer.transform.SetParent(transform, false);
			tile.renderer.Initialize(tile);
			tile.renderer.gamePosition = position;
		}
	}

	private void RemoveItemTile(ItemTile tile)
	{
		_putTiles.Remove(tile);
		if (GetItemTile(tile.gamePosition) == tile)
			SetItemTile(tile.gamePosition, null, true);
		if (tile.renderer != null)
			Utility.Despawn(itemTilePool, tile.renderer.transform, true);
		tile.renderer = null;
	}

	public void ClearItemTiles()
	{
		for (int i = _putTiles.Count - 1; i >= 0; i--)
			RemoveItemTile(_putTiles[i]);
		System.Array.Clear(_itemTiles, 0, _itemTiles.Length);
	}

	// A switch tile turns into the tile its effect names.
	public void ChangeItemTile(ItemTile itemTile, ResourceItemTile.Effect effect)
	{
		int tileID;
		if (effect.paramList.Count > 0 && int.TryParse(effect.paramList[0], out tileID))
			PutItemTile(itemTile.gamePosition, tileID, true, itemTile.scaleX, itemTile.scaleY);
	}

	public void ShowSecretPlaceMark(int id)
	{
		foreach (SecretPlaceMark mark in GetComponentsInChildren<SecretPlaceMark>(true))
		{
			if (mark.id == id)
			{
				mark.gameObject.SetActive(true);
				mark.Play();
			}
		}
	}

	public void HideSecretPlaceMark(int id)
	{
		foreach (SecretPlaceMark mark in GetComponentsInChildren<SecretPlaceMark>(true))
		{
			if (mark.id == id)
				mark.Stop();
		}
	}
}
