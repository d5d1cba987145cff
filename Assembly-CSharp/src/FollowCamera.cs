/*
 * Positions an orthographic camera each LateUpdate in one of four ways: on a fixed point, on a
 * followed object, by a spectator drag, or in a sideways flow, and then keeps the view inside
 * terrain.mapBounds. SetFix, SetTarget, SetTouchMode and SetFlow only set flags. LateUpdate checks
 * fix first, then the non-flow cases, then flow. The target getter falls back to the local
 * player's unit when no target is stored or a pooled target has been despawned. orthoWidth,
 * orthoHeight and orthoRect are cached per frame, and all of them need _camera, which Awake fills.
 */
using System;
using UnityEngine;
using PathologicalGames;
using Object = UnityEngine.Object;

public class FollowCamera : CachedTransform {
    private const string POOL_MOVABLEUNIT = "MovableUnit";
    private Camera _camera;
    private bool _fix;
    private float _moveRatio = 1f;
    /// <summary>
    /// Capacity 5; read only by ExpectMovePos and emptied by SetFlow.
    /// </summary>
    private FixedSizeList<Vector2> _moveSpeedList = new FixedSizeList<Vector2>(5);
    private bool _flow;
    private Vector3 _flowSpeed;
    private GameObject _target;
    private int _moveSpeed;
    private Vector3 _fixPosition;
    private Vector3 pivot = Vector3.zero;
    private Vector3 _center;
    private bool _touchMode;
    private Vector3 _touchPos;
    private bool _first;
    private bool _isTargetMovableUnit;
    public Terrain2D terrain;

    public bool IsFlow {
        get { return _flow; }
    }

    public float MoveRatio {
        get { return _moveRatio; }
        set { _moveRatio = value; }
    }

    public bool TouchMode {
        get { return _touchMode; }
    }

    public GameObject target {
        get {
            GameObject defaultTarget;
            if (Scene_Game.Get().ObserverMode) defaultTarget = null;
            else if (GameManager.Get().myPlayerUnit == null) defaultTarget = null;
            else defaultTarget = GameManager.Get().myPlayerUnit.gameObject;

            // The player-unit fallback is null in observer mode or when no player unit exists.
            if (_target == null) return defaultTarget;
            if (!GameManager.Get().UseUnitPooling) return _target;
            if (!_isTargetMovableUnit) return _target;
            if (PoolManager.Pools[POOL_MOVABLEUNIT].IsSpawned(_target.transform)) return _target;

            _target = null;
            return defaultTarget;
        }
    }

    private int _orthoWidthFrameCounter;
    private float _orthoWidth;
    public float orthoWidth {
        get {
            var t = Time.frameCount;
            // Recomputed at most once per value of Time.frameCount. Example: a 1920x1080 rect with
            // orthographicSize 5 gives 1.778 * 10 ≈ 17.78 world units.
            if (_orthoWidthFrameCounter != t) {
                var pixelRect = _camera.pixelRect;
                var w = pixelRect.width / pixelRect.height;
                var h = _camera.orthographicSize * 2;
                var width = w * h;
                _orthoWidth = width;
                _orthoWidthFrameCounter = t;
            }
            return _orthoWidth;
        }
    }

    private int _orthoHeightFrameCounter;
    private float _orthoHeight;
    public float orthoHeight {
        get {
            var t = Time.frameCount;
            if (_orthoHeightFrameCounter != t) {
                var height = _camera.orthographicSize * 2;
                _orthoHeight = height;
                _orthoHeightFrameCounter = t;
            }
            return _orthoHeight;
        }
    }

    private int _orthoRectFrameCounter;
    private Rect _orthoRect;
    public Rect orthoRect {
        get {
            var t = Time.frameCount;
            if (_orthoRectFrameCounter != t) {
                // Picks the center with the same order LateUpdate uses, and writes the shared
                // _center field.
                _center = pivot;
                if (_fix) _center += _fixPosition;
                else if (_flow) _center += transform.position;
                else if (TouchMode) _center += transform.position;
                else if (target != null) _center += target.transform.position;
                else _center += transform.position;
                var b = terrain.mapBounds;
                var pixelRect = _camera.pixelRect;
                var w = pixelRect.width / pixelRect.height;
                var h = _camera.orthographicSize * 2;
                var width = w * h;
                // Always clamps with Max then Min. Example: width 17.78 on a map with x from 0 to
                // 40 limits center.x to about 8.89–31.11. If the map is narrower than the view,
                // Min wins, unlike LateUpdate, which centers on the map.
                _center.x = Math.Max(_center.x, b.xMin + width / 2);
                _center.x = Math.Min(_center.x, b.xMax - width / 2);
                _center.y = Math.Max(_center.y, b.yMin + h / 2);
                _center.y = Math.Min(_center.y, b.yMax - h / 2);
                _orthoRectFrameCounter = t;
                _orthoRect = new Rect(_center.x - width/2, _center.y - h/2, width, h);
            }
            return _orthoRect;
        }
    }
    

    void Awake() {
        _camera = GetComponent<Camera>();
    }

    void Start() {
    }

    public void LateUpdate() {
        // Fix mode alone does not keep the camera moving: with no touch, no target and no flow,
        // nothing changes.
        if (!_touchMode && target == null && !_flow) return;

        if (_fix) {
            _center = _fixPosition + pivot;
        } else if (!_flow) {
            if (_touchMode) _center = transform.position;
            else _center = target.transform.position + pivot;
        } else if (_first) {
            if (GameManager.Get().UseNewDF2EP3Stage1Enabled)
                _center = transform.position + new Vector3(_moveSpeed * Time.deltaTime * MoveRatio, 0f, 0f);
            else
                _center = transform.position + new Vector3(_moveSpeed * Time.deltaTime * MoveRatio * 1.008f, 0f, 0f);
        } else if (target != null) {
            _center = target.transform.position + _flowSpeed;
            _first = true;
        }

        if (Scene_Game.Get().ObserverMode) {
            var mousePos = Input.mousePosition;
            // Spectator drag. On press, the world point under the cursor is recorded. While held,
            // _center is moved against the cursor's world offset from that point. The depth 10 - z turns
            // the screen point into world space for the camera.
            if (Input.GetMouseButtonDown(0) && GameManager.Get().room.mode != 22) {
                // Only the first press switches to touch mode and refreshes the player list; later
                // presses just record a new anchor.
                if (!_touchMode) {
                    _touchMode = true;
                    Scene_Game.Get().refreshPlayerList(false);
                }
                _touchPos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 10f - transform.position.z));
            } else if (_touchMode && Input.GetMouseButton(0)) {
                var worldPos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 10f - transform.position.z));
                var delta = worldPos - _touchPos;
                _center.x -= delta.x;
                _center.y -= delta.y;
            }
        }

        var b = terrain.mapBounds;
        var pixelRect = _camera.pixelRect;
        var w = pixelRect.width / _camera.pixelRect.height;
        var h = _camera.orthographicSize * 2;
        var width = w * h;
        // When the map is wider than the view, the center is clamped so no edge shows. Otherwise
        // it is pinned to the map's center on that axis.
        if (b.width > width) {
            _center.x = Math.Max(_center.x, b.xMin + width / 2);
            _center.x = Math.Min(_center.x, b.xMax - width / 2);
        } else {
            _center.x = b.center.x;
        }
        if (b.height > h) {
            _center.y = Math.Max(_center.y, b.yMin + h / 2);
            _center.y = Math.Min(_center.y, b.yMax - h / 2);
        } else {
            _center.y = b.center.y;
        }

        // Only x and y move; the camera keeps its own z.
        transform.position = new Vector3(_center.x, _center.y, transform.position.z);
    }
    /// <summary>
    /// Leaving out pos sets the fixed point to Vector3.zero.
    /// </summary>
    public void SetFix(bool set,Vector3 pos = default(Vector3)) {
        _fix = set;
        _fixPosition = pos;
    }
    /// <summary>
    /// Leaves fix and touch mode. The MovableUnit flag decides whether the target getter checks the
    /// pool.
    /// </summary>
    public void SetTarget(GameObject target) {
        _fix = false;

        _target = target;
        _isTargetMovableUnit = target != null && 
            target.GetComponent<MovableUnit>() != null;
        _touchMode = false;
    }

    public void SetTouchMode(bool mode)
    {
        _fix = false;

        _touchMode = mode;
    }

    /// <summary>
    /// With fewer than limit entries, returns the entry at index Count - 1; once full, returns the
    /// mean of all entries.
    /// </summary>
    private Vector2 ExpectMovePos()
    {
        if (_moveSpeedList.Count < _moveSpeedList.limit)
            return (_moveSpeedList[_moveSpeedList.Count - 1]);
        var p = Vector2.zero;
        for (var i = 0; i < _moveSpeedList.Count; i++) {
            p += _moveSpeedList[i];
        }
        p = p / _moveSpeedList.Count;
        return p;
    }

    public void SetFlow(bool mode, Vector3 speed = default(Vector3)) {
        _flow = mode;
        _flowSpeed = mode ? speed : Vector3.zero;
        // Resetting _first makes the next flow frame snap to the target before scrolling starts.
        _moveSpeedList.Clear();
        _first = false;
    }

    /// <summary>
    /// The offset is a fraction of the view size, negated and added to the followed point. Example:
    /// orthoWidth 17.78 and x = 0.25 give pivot.x ≈ -4.44, which puts the target about 4.44 units
    /// right of center.
    /// </summary>
    public void SetPivot(float x, float y) {
        pivot.x = -orthoWidth * x;
        pivot.y = -orthoHeight * y;
    }

    public void SetSpeed(int moveSpeed) {
        _moveSpeed = moveSpeed;
    }
}
