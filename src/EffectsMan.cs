/*
 * Drives level transition effects by tweening a bloom threshold and a camera zoom factor into the
 * fields bloom and zoomFactorTemp with DOTween; Update copies them to the MarvelousBloom component
 * and tk2dCamera only while bloomGo or zoomGo is set, and the completion callbacks clear those
 * flags. Start must run before any animation call, since it looks up the camera, the bloom
 * component and the level loader. The final bloom sequence also stops the zoom and loads the next
 * level.
 */
using UnityEngine;
using Kirnu;
using DG.Tweening;

public class EffectsMan : MonoBehaviour 
{
	
	public SolutionManager sm;
	MarvelousBloom mb;
	private float bloomBasic = 0.15f;
	private float bloom = 0.15f;
	private float alpha = 255f;
	private float alpha2 = 255f;
	public float zoomValue = 0.2f;
	private float zoomFactorTemp = 1.2f;
	private bool bloomGo;
	private bool zoomGo;
	private LevelLoader levelLoader;
	private bool goAlpha;
	private bool goAlpha2;
	private bool cbStart;
	private float zoomFactor;
	public tk2dSprite whiteFloor;
	public tk2dSprite whiteFloorHigher;
	private tk2dCamera cam;
	Sequence zoomSequence;
	Sequence bloomSequence;
	float lastBloom;
	float lastRatio;
	float ratio;
	private float lastNumberOfConnected;
	public DG.Tweening.Ease ease;
	Color newColor;
	public Material floorMaterial;
	public Color[] floorColors;


	void Start () 
	{
		levelLoader = GameObject.Find("LevelLoader").GetComponent<LevelLoader>();
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>();
		mb = transform.GetComponent<MarvelousBloom>();
	}
	
	
	void Update () 
	{
		// Tweens only write the backing fields, so the effect and the camera keep their last
		// values once a flag is cleared.
		if(bloomGo)
		{
			mb.threshold = bloom;
		}
		if(zoomGo)
		{
			cam.ZoomFactor = zoomFactorTemp;
		}
	}

	public void BloomTo(float bloomVal, float time, bool loadLevel, float delay)
	{
		bloomGo = true;

		bloomSequence = DOTween.Sequence();
		if(loadLevel == false)
		{
			// The id "bloom" lets FinishedLevelAnimation2 pause and kill this sequence by name
			// before it starts a new one.
			bloomSequence.SetId("bloom").Append(DOTween.To(()=> bloom, x=> bloom = x, bloomVal, time)).SetDelay(delay).OnComplete(CompleteBloom);
		}
		else
		{
			bloomSequence.SetId("bloom").Append(DOTween.To(()=> bloom, x=> bloom = x, bloomVal, time)).SetDelay(delay).OnComplete(CompleteBloomAndLoadLevel);
		}
	}

	public void ZoomTo(float to, float time)
	{
		zoomGo = true;

		zoomSequence = DOTween.Sequence();
		// OnKill also clears zoomGo, so killing the "zoom" id, as CompleteBloomAndLoadLevel does,
		// stops the camera from following zoomFactorTemp.
		zoomSequence.SetId("zoom").Append(DOTween.To(()=> zoomFactorTemp, x=> zoomFactorTemp = x, to, time)).OnComplete(CompleteZoom).OnKill(CompleteZoom);
		
	}

	void MaterialsAlphaTo(float to, float time, float delay)
	{
		whiteFloor.DOColor(new Color(whiteFloor.color.r, whiteFloor.color.g, whiteFloor.color.b, to), time).SetDelay(delay);
	}

	void MaterialsAlpha2To(float to, float time, float delay)
	{
		whiteFloorHigher.DOColor(new Color(whiteFloorHigher.color.r, whiteFloorHigher.color.g, whiteFloorHigher.color.b, to), time).SetDelay(delay);
	}

	void MaterialsColorTo(tk2dSprite sprite, Color col, float a, float time, float delay)
	{
		sprite.DOColor(new Color(col.r, col.g, col.b, a), time).SetDelay(delay);
	}

	void SetMaterialAlpha(float to)
	{
		whiteFloor.DOColor(new Color(whiteFloor.color.r, whiteFloor.color.g, whiteFloor.color.b, to), 0f);
	}

	void SetMaterialAlpha2(float to)
	{
		whiteFloorHigher.DOColor(new Color(whiteFloorHigher.color.r, whiteFloorHigher.color.g, whiteFloorHigher.color.b, to), 0f);
	}

	public void SetZoom(float zoomValue)
	{
		cam.ZoomFactor = zoomValue;
		zoomFactorTemp = zoomValue;
	}

	public void SetBloom(float bloomValue)
	{
		mb.threshold = bloomValue;
		bloom = bloomValue;
	}

	public float GetCurrentZoom()
	{
		// Syncing zoomFactorTemp here makes a following ZoomTo start from the camera's actual
		// zoom, which FinishedLevelAnimation uses before adding 0.11.
		zoomFactorTemp = cam.ZoomFactor;
		return cam.ZoomFactor;
	}

	public float GetCurrentBloom()
	{
		return mb.threshold;
	}

	public void SetNewZoom(float zoom)
	{
		zoomFactorTemp = zoom;
	}

	public void ChangeFloorColor()
	{
	}

	void CompleteZoom()
	{
		zoomGo = false;
	}

	void CompleteBloom()
	{
		bloomGo = false;
	}

	void CompleteBloomAndLoadLevel()
	{
		bloomGo = false;
		DOTween.Kill("zoom", false);
		levelLoader.LoadNextLevel();
	}

	void CompleteAlpha()
	{
		goAlpha = false;
	}

	void CompleteAlpha2()
	{
		goAlpha2 = false;
	}

	public void StartLevelAnimation()
	{
		// Stops every running DOTween tween, including the floor fades and both sequences, without
		// jumping them to their end values.
		DOTween.KillAll(false);
		ChangeFloorColor();
		SetZoom(zoomFactorTemp);
		MaterialsAlphaTo(0f, 0.4f, 0f);
		// Both calls wait 0.01 s: one sets the higher floor opaque at once and the other fades it
		// to transparent over 0.4 s.
		MaterialsAlpha2To(1f, 0f, 0.01f);
		MaterialsAlpha2To(0f, 0.4f, 0.01f);
		BloomTo(0.28f, 0.3f, false, 0f);
	}

	public void FinishedLevelAnimation()
	{
		BloomTo(0.45f, 1f, false, 0f);
		ZoomTo(GetCurrentZoom() + 0.11f, 4f);
	}

	public void FinishedLevelAnimation2()
	{
		// Stopping the old bloom sequence first leaves only the sequence that loads the level
		// driving the threshold.
		DOTween.Pause("bloom");
		DOTween.Kill("bloom", false);
		MaterialsAlpha2To(1f, 0.4f, 0f);
		BloomTo(0.45f, 0.31f, true, 0f);
	}


	public void CheckBloom()
	{

	}
}
