using UnityEngine;

public class NpcUnit : MovableUnit
{
    public class TimerJobID
    {
        public const int STUN = 1;
        public const int RESPAWN = 2;
        public const int SUMMON = 3;
        public const int BOMB = 4;
        public const int SKILL = 5;
        public const int SKILL2 = 6;
        public const int SKILL3 = 7;
        public const int HOLD = 8;
        public const int PUSHED = 9;
        public const int SLOWED = 10;
        public const int CHASE = 11;
        public const int CANNOTMOVE = 12;
    }

    private enum AIType
    {
        Random = 1
    }

    private bool _isClientAI = false;
    public bool isClientAI { get { return _isClientAI; } }

    Coroutine _stunCoroutine;
    Timer _timer;

    public override void Awake()
    {
        base.Awake();

        if (_boxCollider != null)
            _boxCollider.isTrigger = true;
    }

    public void OnSpawned()
    {
        Awake();
    }

    public override void Update()
    {
        if (isClientAI)
        {
            // Device-run units skip the whole frame while outside the current camera rect, so they
            // neither move, wander nor advance their timers off screen.
            if (!Scene_Game.Get().curCameraRect.Contains(transform.position))
                return;
        }

        base.Update();

        float dt = Time.deltaTime;
        UpdateClientAI(dt);
    }

    public override void LateUpdate()
    {
        if (isClientAI)
        {
            if (!Scene_Game.Get().curCameraRect.Contains(transform.position))
                return;
        }

        base.LateUpdate();
    }

    public override void HandleTUnit(lesiam.TUnit unit, bool applyPosition = true)
    {
        base.HandleTUnit(unit, applyPosition);

        // Re-derived on every server update, and the timer is created only once, so pending timer
        // jobs survive later updates.
        _isClientAI = _resourceUnit.clientAI > 0;
        if (_isClientAI)
        {
            if (_timer == null)
                _timer = new Timer();
        }
    }

    private void UpdateClientAI(float dt)
    {
        if (!_isClientAI)
            return;

        _timer.Update(dt);

        if (_resourceUnit.clientAI == 1)
        {
            Vector2 dir;
            // A new direction is picked only once the previous step has finished, and never for a
            // unit with zero or negative hp.
            if (isMoving || unitInfo.hp <= 0)
                return;

            // Range is exclusive at the top, giving 0 to 3; the default case is never reached.
            int r = Random.Range(0, 4);
            switch (r)
            {
                case 0:
                    dir = Vector2.up;
                    break;
                case 1:
                    dir = Vector2.down;
                    break;
                case 2:
                    dir = Vector2.left;
                    break;
                case 3:
                    dir = Vector2.right;
                    break;
                default:
                    dir = Vector2.zero;
                    break;
            }

            // A blocked direction simply skips this frame and a new one is drawn next frame.
            if (!Scene_Game.Get().terrain.IsMovable(this, dir))
                return;

            go(dir);
        }
    }

    public void MakeStun(float time)
    {
        if (_isClientAI)
        {
            if (!_resourceUnit.canBeStunned)
                return;

            unitInfo.state |= (int)MonsterState.Stun;
            // Passing false reapplies the changed state without moving the unit to the stored
            // position.
            HandleTUnit(unitInfo, false);

            // Clears the stun flag after the given time, running from this unit's own timer.
            _timer.Regist(TimerJobID.STUN, true, time, () =>
            {
                unitInfo.state &= ~((int)MonsterState.Stun);
                HandleTUnit(unitInfo, false);
            });
        }
    }
}
