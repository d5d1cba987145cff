/*
 * Base for grid-moving units that keeps a logical position, direction and push state in anti-cheat
 * obscured types and maps that position onto the Unity transform. Setting gamePosition snaps to
 * 32-unit tiles unless free movement is on. It then places the transform using the map height from
 * the scene terrain, the current move ratio and the push or input direction. gridPos and
 * gameDirection derive from the same stored values.
 */
using UnityEngine;

public class UnitBase : MonoBehaviour {
    public const string ACTION_UP = "up";
    public const string ACTION_DOWN = "down";
    public const string ACTION_LEFT = "left";
    public const string ACTION_RIGHT = "right";
    public const string ACTION_UP_IDLE = "up_idle";
    public const string ACTION_DOWN_IDLE = "down_idle";
    public const string ACTION_LEFT_IDLE = "left_idle";
    public const string ACTION_RIGHT_IDLE = "right_idle";
    public const string ACTION_UP_DASH_1 = "up_dash1";
    public const string ACTION_DOWN_DASH_1 = "down_dash1";
    public const string ACTION_LEFT_DASH_1 = "left_dash1";
    public const string ACTION_RIGHT_DASH_1 = "right_dash1";
    public const string ACTION_UP_DASH_2 = "up_dash2";
    public const string ACTION_DOWN_DASH_2 = "down_dash2";
    public const string ACTION_LEFT_DASH_2 = "left_dash2";
    public const string ACTION_RIGHT_DASH_2 = "right_dash2";

    protected Transform _transform;

    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt state;

    public int GetState() {
        return state;
    }

    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3 direction = Vector3.zero;

    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3 position;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat zOffset;
    protected float moveRatio;

    [HideInInspector]
    public bool isMoving;

    [HideInInspector]
    public bool isMovingDelay;

    protected bool isFreeMove = false;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3 pushingDirection;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat pushSpeed;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt pushRemain;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isPushing = false;

    [HideInInspector]
    public Vector2 moveDirection;

    [HideInInspector]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredVector3 movePosition;
    protected Vector3 _fixedDirection = Vector3.zero;
    protected bool _useFixedDirection = false;

    protected bool _destroyed;

    /// <summary>
    /// Lazily caches the Transform component; once destroyed, CacheTransform no longer fills the
    /// cache.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (_transform == null)
            {
                CacheTransform();
            }
            return _transform;
        }
    }

    public virtual Vector2 gamePosition
    {
        get
        {
            return (Vector3)position;
        }
        set
        {
            Terrain2D terrain = Scene_Game.Get().terrain;

            if (isFreeMove) {
                position = new Vector3(value.x, value.y, 0);
            } else {
                // Truncates to a tile boundary: x 70 gives (int)(70/32)=2, stored as 64.
                position = new Vector3(((int)(value.x / 32)) * 32, ((int)(value.y / 32)) * 32, 0);
            }

            Vector3 p = position;

            // Without terrain the logical position is kept but the transform is not moved.
            if (terrain == null) {
                return;
            }

            float mapHeight = terrain.mapHeight;
            // A map shorter than one tile is treated as unbounded, which drives the depth ratio
            // toward zero.
            if (mapHeight < 32) {
                mapHeight = float.MaxValue;
            }

            Vector3 d;
            if (isPushing) {
                d = pushingDirection;
            } else {
                d = inputDirection;
            }

            // Depth ratio by row: with mapHeight 640 and y 320 it is 0.5, giving z of -250 plus
            // zOffset, so higher rows get a lower z.
            double z = (double)p.y / mapHeight;

            // While moving with direction y of 1, depth is taken one tile further along.
            if (isMoving && (int)d.y == 1) {
                z += 32d / mapHeight;
            }

            // X is shifted by half a tile to the tile centre and y is flipped against map height;
            // moveRatio times the direction times 32 places the unit part of the way toward the
            // next tile.
            transform.position = new Vector3(p.x + 16f + moveRatio * d.x * 32, mapHeight - (p.y) + height / 2f - 32 - moveRatio * d.y * 32, -200 - (float)(100 * z) + zOffset);
        }
    }

    public Vector2 gridPos
    {
        get
        {
            // Gives tile indices, which are exact for snapped positions since they are multiples
            // of 32.
            return new Vector2((int)(gamePosition.x / 32), (int)(gamePosition.y / 32));
        }
    }

    public Vector2 gameDirection
    {
        get
        {
            // A fixed direction overrides the stored one only when enabled and non-zero;
            // inputDirection always returns the stored one.
            if (_useFixedDirection) {
                if (_fixedDirection != Vector3.zero) {
                    return _fixedDirection;
                }
            }
            return (Vector3)direction;
        }
        set
        {
            direction = new Vector3(value.x, value.y, 0f);
        }
    }
    public Vector2 inputDirection
    {
        get
        {
            return (Vector3)direction;
        }
    }

    public virtual float height
    {
        get
        {
            return 0f;
        }
    }
    public virtual Rect bounds
    {
        get
        {
            return new Rect(0f, 0f, 0f, 0f);
        }
    }

    public virtual void destroy() {
        _destroyed = true;
        Destroy(gameObject);
    }

    public void CacheTransform() {
        if (!_destroyed) {
            _transform = GetComponent<Transform>();
        }
    }
}
