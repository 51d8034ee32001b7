/*
 * Turns camera image effects on or off in three cumulative tiers chosen by a quality number. Start
 * caches the five effect components from this object and then applies the saved quality. After
 * that, UpdateQuality can be called again with a new level.
 */
using UnityEngine;

[System.Serializable]
public class ImageEffectSet : MonoBehaviour {
	private int qualityLevel;
 	
 	private Bloom bloom;
 	private CameraMotionBlur blur;
 	private ColorCorrectionLut cclut;
 	private Vignetting vignetting;
 	private AntialiasingAsPostEffect aa;
 	
	// Use this for initialization
	public void Start ()
	{			
		bloom = (Bloom)transform.GetComponent(typeof(Bloom));
 		blur = (CameraMotionBlur)transform.GetComponent(typeof(CameraMotionBlur));
 		cclut = (ColorCorrectionLut)transform.GetComponent(typeof(ColorCorrectionLut));
 		vignetting = (Vignetting)transform.GetComponent(typeof(Vignetting));
 		aa = (AntialiasingAsPostEffect)transform.GetComponent(typeof(AntialiasingAsPostEffect));
 		
 		// Falls back to level 3 when no quality was saved, which enables bloom only.
 		UpdateQuality(PlayerPrefs.GetInt("quality",3));
	}
	
	/// <summary>
	/// Levels above 5 match no branch and leave every effect as it was. The level 4 and 5 branches
	/// also include the effects of the lower tiers. This relies on Start having already cached the
	/// components.
	/// </summary>
	public void UpdateQuality( int newQL)
	{		
		if(newQL <= 2) {
			RegularImageEffects(false);
			ExtraImageEffects(false);
			ExtraExtraImageEffects(false);
		}
		else if (newQL == 3) {
			RegularImageEffects(true);
			ExtraImageEffects(false);
			ExtraExtraImageEffects(false);
		}
		else if (newQL == 4) {
			RegularImageEffects(true);
			ExtraImageEffects(true);
			ExtraExtraImageEffects(false);
		}
		else if (newQL == 5) {
			RegularImageEffects(true);
			ExtraImageEffects(true);
			ExtraExtraImageEffects(true);
		}
	}
	
	public void RegularImageEffects( bool @bool)
	{		
		bloom.enabled = @bool;
	}
	
	public void ExtraImageEffects( bool @bool)
	{		
		cclut.enabled = @bool;
		blur.enabled = @bool;
	}
	
	public void ExtraExtraImageEffects( bool @bool)
	{			
		aa.enabled = @bool;
		vignetting.enabled = @bool;
	}
	
}
