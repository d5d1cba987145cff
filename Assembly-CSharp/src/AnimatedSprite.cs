using System;
using UnityEngine;

/// <summary>
/// 스프라이트 애니메이션 재생 제어
/// </summary>
public class AnimatedSprite : MonoBehaviour
{
    
    //기본
    private const string SHADER_DEFAULT = "Sprites/Default";
    private const string SHADER_ADDITIVE = "Particles/Additive";
    private const string SHADER_LAYER3 = "Sprite2D/Transparent_Depth2";
    
    // 스프라이트 생성시 셋팅되는 프레임 스프라이트들
    Sprite[] playSprites;

    // 스프라이트 플레이중 여부
    bool playing;

    // 스프라이트가 출력되는 스프라이트 렌더러
    SpriteRenderer spriteRenderer;

    // 독립재생 여부
    bool playIndependence;

    // 스프라이트 출력 딜레이
    public float delay = 0.05f;

	// 초기화 데이터
	public ResourceItemTile data;

    // 스프라이트 출력 시간
    float time;

    // 이전 스프라이트 출력 시간    
    float oldtime;

    // 이전 스프라이트 배열 인덱스
    int oldIdx = -1;

    // 초기화
    public void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // 세팅된 데이터로 스프라이트 관련 정보 세팅
    public void Initialize(ResourceItemTile data, int scaleX = -1, int scaleY = -1)
    {
        Sprite[] sprites = data.sprites;

        // With an empty array the renderer is hidden and every other field keeps its previous
        // values, so data and playSprites may still belong to an earlier tile.
        spriteRenderer.enabled = (sprites.Length > 0);//sprites.length>0이면 true

        // 소유한 스프라이트 리소스가 하나도 없을 경우 그냥 리턴 시킴
        if (sprites.Length == 0)
            return;

        this.data = data;
        playSprites = sprites;
        delay = data.shotDelay;

        int idx = -1;

        // 스프라이트 배열 사이즈가 1보다 크면 플레이 상태를 ON 시킴
        playing = (sprites.Length > 1);
        // Resetting to -1 makes the next Update treat any computed index as new and assign a
        // sprite.
        oldIdx = idx;

        playIndependence = data.playIndependence;

        // 독립재생일 경우 첫 스프라이트로 바로 설정
        if (playIndependence)
        {
            // 스프라이트 설정
            spriteRenderer.sprite = sprites[0];

            spriteRenderer.material.mainTexture = spriteRenderer.sprite.texture;

            // Independent playback counts from zero on its own clock, so each instance starts at
            // frame 0 no matter when it was set up.
            time = 0f;
        }

        // 이미지의 tranform 데이터 조정
        Transform tr = transform;

        // A scale of -1 means "use the tile's value"; any other number overrides it.
        tr.localScale = new Vector3(
            (scaleX == -1) ? data.scaleX : scaleX
            , (scaleY == -1) ? data.scaleY : scaleY
            , 1f
            );

        tr.localRotation = Quaternion.Euler(
            0f
            , (data.reverse) ? 180f : 0f
            , data.rotationAngle
            );

        // Shader 부분 체크
        string shader = Module1.ps<string>(728970309u);

        // Additive 여부 체크 FX효과는 Additive type으로 Shader를 세팅해줌
        if (data.isAdditiveFX)// Fx인지 체크,isAdditiveFX는 변수명칭일뿐 무시
            shader = Module1.po<string>(2401222939u);

		// Layer3 여부 체크
		if (data.isLayer3)
			shader = Module1.pr<string>(1123590912u);

        // Assigning to material creates a per-renderer copy; the shader is looked up only when it
        // differs by name.
        if (spriteRenderer.material.shader.name != shader)
            spriteRenderer.material.shader = Shader.Find(shader);
    }

    public void Update()
    {
        if (playSprites == null)
            return;

        // 스프라이트를 하나도 사용하지 않을경우 출력 안함 패스
        if (playSprites.Length == 0)
            return;

        // 스프라이트가 한장일 경우 시간을 갱신하지 않음
        if (playing)
        {
            // Shared mode reads the room clock, so every tile with the same delay shows the same
            // frame at the same time.
            if (!playIndependence)
                time = Scene_Game.Get().room.roomTime;// 방 시간에 맞춰 재생
            else
                time += Time.deltaTime;// 전역시간
        }

        // 한번만 출력 체크일 경우 고유 액션이 끝나면 패스
        if (data != null && data.playOnce)
        {
            // With playOnce the last frame stays once time passes delay * count, e.g. 0.05 * 8 =
            // 0.4 seconds.
            if (time > delay * playSprites.Length)
            {
                if (oldIdx >= 0)
                    return;
                time = delay * (playSprites.Length - 0.5f);
            }
        }

        // 현재까지 스프라이트 출력 시간을 계산해서 인덱스 뽑아냄
        int idx = (int)(time / delay) % playSprites.Length;

        // 이전 인덱스와 다를 경우
        if (oldIdx != idx)
        {
            // oldIdx stores the clock-based index, not the random pick, so a random frame is
            // chosen only when the clock index changes.
            oldIdx = idx;

            // 랜덤 애니메이션일 경우 출력할 스프라이트를 무작위로 고름
            if (data.isRandomAnimation)
                idx = UnityEngine.Random.Range(0, playSprites.Length);

            // 스프라이트 설정
            Sprite sprite = playSprites[idx];

            if (sprite != null)
			{                        
                spriteRenderer.sprite = sprite;

                spriteRenderer.material.mainTexture = spriteRenderer.sprite.texture;
            }
        }
    }

    // 샷팅된 스프라이트의 인덱스에 있는 정보 리턴
    // 지정된 인덱스에 있는 샷팅데이터 리턴
    public ResourceItemTile.AnimationShot? GetCurShot()
    {
        if (data == null)
            return null;

        // shots may hold fewer entries than the sprite array, so the index is checked against
        // shots.
        if (oldIdx < 0 || oldIdx >= data.shots.Count)
            return null;
    
        return data.shots[oldIdx];
    }
}
