/*
 * Runs the per-frame camera, audio, visibility and overlay upkeep for the game scene after the
 * base class's LateUpdate. CameraZoom and CameraWalking only record targets and raise busy flags;
 * LateUpdate does the rest. Each frame it widens the camera rectangle, shows or hides units,
 * updates the warning panel, and picks background music by priority. It then refreshes the couple
 * hearts and the circle mask, all only while a player exists. room.Update is called on every frame
 * whether or not a player exists.
 */
using UnityEngine;
using PathologicalGames;
using System;

public partial class Scene_Game : Scene_Base
{
    /// <summary>
    /// Stores a zoom rate per unit of duration rather than a target size. For example, going from
    /// size 5 to 10 over 2 gives a rate of 2.5. A call is ignored while _isZoom is set, so an
    /// active zoom is never retargeted.
    /// </summary>
    public void CameraZoom(float size, float duration)
    {
        if (_isZoom)
            return;

        _isZoom = true;
        float curZoom = followCamera.GetComponent<Camera>().orthographicSize;

        _zoomValue = (size - curZoom) / duration;
        _zoomDuration = duration;
    }
    /// <summary>
    /// Disables the terrain's follow camera and records the walk's endpoints and length, with
    /// elapsed time reset to zero. Calls made while a walk is already flagged are ignored.
    /// </summary>
    public void CameraWalking(Vector3 from, Vector3 to, float time)
    {
        if (_isCameraWalking)
            return;

        terrain.followCamera.enabled = false;

        _isCameraWalking = true;
        _fCameraWalkingTimePassed = 0f;
        _cameraWalkingFrom = from;
        _cameraWalkingDest = to;
        _cameraWalkingTime = time;
    }

    public override void LateUpdate()
    {
		base.LateUpdate ();

        // Unity's xMin and yMin setters keep the opposite edge fixed, so the rectangle grows 128
        // left, 512 right, 256 down and 256 up. For example, (0,0,1000,600) becomes x -128 to 1512
        // and y -256 to 856.
        curCameraRect = followCamera.orthoRect;
        curCameraRect.xMin -= 128;
        curCameraRect.yMin -= 256;
        curCameraRect.width += 512;
        curCameraRect.height += 256;

        if (player != null)
        {
            bool haveAooni = false;
            float nearestDist = float.MaxValue;
            int i = 0;
            // Units that are null or have a negative resourceUnit are skipped and keep their
            // current active state. Every other unit is shown only if the player can see it.
            while (i < units.Count)
            {
                MovableUnit ai = units[i];
                if (ai == null || ai.resourceUnit < 0)
                {
                    i++;
                    continue;
                }
                if (room.modeManager.NearZombie(ai))
                {
                    Vector3 dir = player.transform.localPosition - ai.transform.localPosition;
                    dir.z = 0;
                    // Comparing squared lengths avoids a square root for units outside 650. The
                    // true distance is only computed for units that pass, so nearestDist stays
                    // float.MaxValue when none are near.
                    if (dir.sqrMagnitude < Mathf.Pow(650, 2))
                    {
                        nearestDist = Mathf.Min(nearestDist, dir.magnitude);
                        haveAooni = true;
                    }
                }
                Utility.SetActive(ai, player.CanSee(ai));
                i++;
            }

            // If the player itself counts as near a zombie, or forceHasAooni is set, the distance
            // is forced to 0 as the strongest warning.
            if (room.modeManager.NearZombie(player) || forceHasAooni)
            {
                haveAooni = true;
                nearestDist = 0;
            }

            warningPanel.SetWarn(room.isStarted && haveAooni, nearestDist, room.mode == 37);

            if (!room.isStarted)
            {
                if (Constants.Mode.IsPartyMode(room.mode))
                    AudioController.StopMusic();
                else
                    room.modeManager.PlayBGMNotStarted();
            }
            else
            {
                // Music priority runs from lowest to highest: map default (or theme), the
                // near-zombie track while the warning shows, mode music, forcePlayMusic, then
                // BONUS_TIME music over all.
                ResourceMap map = ResourceManager.Get ().getMapByID (terrain.dataID);
                string mapMusic = map.defaultMusic ?? Constants.Theme.GetThemeMusic(map.theme);
                string aooniMusic = map.nearZombieMusic ?? Constants.Theme.GetAooniMusic(map.theme);
                string music = mapMusic;
                if (warningPanel.IsWarnActive ())
                    music = aooniMusic;
                string modeMusic = room.modeManager.GetModeMusic (warningPanel.IsWarnActive());
                if (modeMusic != null)
                    music = modeMusic;
                if (forcePlayMusic != null)
                    music = forcePlayMusic;
                if (room.state == Room.State.BONUS_TIME)
                    music = "GRAPH_MUSIC";

                // The track only changes when the chosen name differs from what is playing. Before
                // switching to a track other than the map's, the current position is saved in
                // bgmTime. Map music then restarts from that position; an empty name stops the
                // music instead.
                AudioObject curMusic = AudioController.GetCurrentMusic ();
                if (music != null && (curMusic == null || curMusic.audioID != music)) {
                    if (music != mapMusic && curMusic != null)
                        bgmTime = curMusic.audioTime;
                    if (Utility.IsNullOrEmpty(music))
                        AudioController.StopMusic (1);
                    else if (music == mapMusic)
                        AudioController.PlayMusic (music,1,0,bgmTime);
                    else
                        AudioController.PlayMusic (music);
                }
            }

            // In mode 22, once the room has started and no effect is running, the NPC dialog is
            // hidden on every stage except stage 0.
            if (room.isStarted && !isDuringEffect && room.mode == 22 && !StoryModeConstants.IsStage0(terrain.dataID))
                Utility.SetActive (npcDialog, false);

            // The black overlay is only hidden outside round end, base selection, start-soon,
            // running effects and offline modes; otherwise its state is left unchanged.
            if (!(room.state == Room.State.ROUND_END || room.state == Room.State.SELECT_BASE || room.state == Room.State.START_SOON || isDuringEffect || Constants.Mode.IsOfflineMode (room.mode)))
                Utility.SetActive (black, false);

            grayscale.enabled = showGrayscale;

            UpdateCoupleEffect();
            UpdateCircleMask();
        }
        room.Update(Time.deltaTime);
    }
    /// <summary>
    /// Returns true on the first unit with enemyTag 1, bit 8 of state clear, and a z-flattened
    /// distance under 200 from the given player.
    /// </summary>
    private bool PlayerHasZombie(PlayerUnit player)
    {
        for (int i = 0; i < units.Count; i++)
        {
            MovableUnit ai = units[i];
            if (ai == null)
                continue;
            if (ai.unitInfo.enemyTag != 1)
                continue;
            if ((ai.unitInfo.state & 8) != 0)
                continue;
            Vector3 dir = player.transform.Position() - ai.transform.Position();
            dir.z = 0;
            if (dir.magnitude >= 200)
                continue;
            if (dir.sqrMagnitude < Mathf.Pow(650, 2))
                return true;
            
        }
        return false;
    }
    /// <summary>
    /// Sets a base range: humans get 0.5, 0.8 with buff 13, or 0.005 under zombieLight. Others get
    /// 0.16 with buff 13 and -1 without it. The mode manager may then override range, type and both
    /// flags through its ref parameters.
    /// </summary>
    private void UpdateCircleMask()
    {
        Room room = this.room;
        float range = -1;
        CircleMask.Type type = CircleMask.Type.NORMAL;

        if (Constants.EnemyTag.IsHuman(player.unitInfo))
        {
            if (zombieLight)
                range = 0.005f;
            else if (player.hasBuff(13))
                range = 0.8f;
            else
                range = 0.5f;
        }
        else
        {
            if (player.hasBuff(13))
                range = 0.16f;
            else
                range = -1;
        }

        bool masking = true;
        bool show = true;
        room.modeManager.GetMaskInfo(ref range, ref type, ref show, ref masking);

        // Range -1 is applied after the mode manager, so it wins before the room starts and in
        // observer mode. Buff 17 is applied later still and forces 0.1 even then.
        if (!room.isStarted || _observerMode)
            range = -1;

        Utility.SetActive(circleMask, masking && !(((Constants.Mode.IsPartyMode(room.mode) && !room.isStarted) || Utility.IsActive(nextObserveButton) || LadderObserve)));
        circleMask.showQuad = show && !(room.state == Room.State.BONUS_TIME || isDuringEffect);
        circleMask.showFanShaped = room.mode == 37 && (room.state == Room.State.SELECT_BASE || room.state == Room.State.START) && !Constants.EnemyTag.IsHuman(player.unitInfo);

        if (player.hasBuff(17))
            range = 0.1f;

        circleMask.type = type;
        circleMask.range = range;

        Vector3 newPos = Vector3.zero;

        // In observer, observe-at-death, camera-move effect or camera-area cases, the mask centres
        // on the follow camera. With no terrain it stays at the origin; otherwise it follows the
        // player. The mask's own z is kept so its depth does not change.
        if (_observerMode || _observeAtDead || _duringCameraMoveEffect || player.inCameraArea)
        {
            if (terrain != null)
                newPos = terrain.followCamera.transform.Position();
        }
        else
            newPos = player.transform.Position();

        newPos.z = circleMask.transform.Position().z;
        circleMask.transform.position = newPos;
    }
    /// <summary>
    /// Walks coupleList and keeps a heart effect between each pair while the room has not started.
    /// The pair must be within 80 units, rounded and measured on x and y, and neither member may
    /// have buff 16.
    /// </summary>
    void UpdateCoupleEffect()
    {
        int index = 0;
        while(index < coupleList.Count){
            Couple couple = coupleList[index];
            MovableUnit player1 = couple.player1;
            MovableUnit player2 = couple.player2;
            GameObject effect = couple.effect;

            // When either member is gone, the hearts are cleared and the entry is removed. The
            // method then returns, so at most one such entry is removed per frame and later
            // couples wait until the next call.
            if(player1 == null || player2 == null)
            {
                if (player1 != null)
                {
                    if (player1.HeartEffect != null)
                    {
                        NGUITools.Destroy(player1.HeartEffect.gameObject);
                    }
                }
                if (player2 != null)
                {
                    if (player2.HeartEffect != null)
                    {
                        NGUITools.Destroy(player2.HeartEffect.gameObject);
                    }
                }
                if (effect != null)
                {
                    StartCoroutine(DispawnHeart(effect.GetComponent<Animator>()));
                    effect = null;
                }
                coupleList.RemoveAt(index);
                return;
            }
            Vector3 pos1 = player1.transform.Position();
            Vector3 pos2 = player2.transform.Position();

            float dist = Mathf.Round(Vector2.Distance (pos1, pos2));
            if (!room.isStarted && dist <= 80 && !player1.hasBuff(16) && !player2.hasBuff(16)) {

                // On first entry into range, a pooled heart plays "intro" and each member gets a
                // child heart copy. The list entry is rebuilt with the new effect so later frames
                // find it.
                if (effect == null) {
                    effect = poolAnimator.Spawn (heartParticle.name).gameObject;
                    Animator animator = effect.GetComponent<Animator>();
                    animator.Play("intro");
                    player1.HeartEffect = Instantiate(heartParticle);
                    player2.HeartEffect = Instantiate(heartParticle);
                    player1.HeartEffect.transform.parent = player1.transform;
                    player2.HeartEffect.transform.parent = player2.transform;
                    player1.HeartEffect.SetActive(true);
                    player2.HeartEffect.SetActive(true);
                    coupleList.RemoveAt(index);
                    coupleList.Insert(index, new Couple(player1, player2, effect));
                }

                Vector3 middlePoint = new Vector3((pos1.x + pos2.x) / 2, (pos1.y + pos2.y) / 2);
                player1.HeartEffect.transform.localPosition = Vector3.zero;
                player2.HeartEffect.transform.localPosition = Vector3.zero;
                effect.transform.localPosition = middlePoint;
            } else if (effect != null) {
                StartCoroutine( DispawnHeart( effect.GetComponent<Animator>()) );
                effect = null;

                if (player1 != null && player1.HeartEffect != null)
                {
                    NGUITools.Destroy(player1.HeartEffect.gameObject);
                }
                if (player2 != null && player2.HeartEffect != null)
                {
                    NGUITools.Destroy(player2.HeartEffect.gameObject);
                }
                coupleList.RemoveAt(index);
                coupleList.Insert(index, new Couple(player1, player2, effect));
            }
            index++;
        }
    }
}
