/*
 * Sets camera damping, floor material and which floor objects are active from the screen
 * orientation, the static camera-group settings and the quality level. Update compares each
 * frame's orientation with the previous one and calls InitSettings on every switch. Start seeds
 * that flag so the first frame does not count as a switch. InitSettings is static and reads
 * mInstance directly, so Awake must have run before it is called.
 */
using UnityEngine;

public class CameraSetup : MonoBehaviour {

	//move camera on x or move x based on screen size
	public static bool s_cameraMovableInX_rotationHorizontal = false;
	public static bool s_cameraMovableInX_rotationVertical = false;

	public static Vector3 s_globalCameraGroupPosition_rotationVertical;
	public static Vector3 s_globalCameraGroupRotation_rotationVertical;

	public static Vector3 s_globalCameraGroupPosition_rotationHorizontal;
	public static Vector3 s_globalCameraGroupRotation_rotationHorizontal;

	
	bool m_widthBiggerThanHeight_prevFrame = false;

	public static CameraSetup mInstance;
	
	/// <summary>
	/// Lazy lookup: returns mInstance, or else the first CameraSetup in the scene, or else one
	/// added to the object named "Cameras and related (ingame)".
	/// </summary>
	static CameraSetup instance
	{
        get {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof (CameraSetup)) as CameraSetup;
                if (mInstance == null)
                {
                    mInstance = GameObject.Find("Cameras and related (ingame)").AddComponent<CameraSetup>();
                }
            }
            return mInstance;
        }
    }

	void Awake(){
		// The first CameraSetup to wake becomes the singleton; later ones leave it unchanged.
		if (mInstance == null){
			mInstance = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
		m_widthBiggerThanHeight_prevFrame = false;
	
		if (Screen.width > Screen.height) {
			m_widthBiggerThanHeight_prevFrame = true;
		}
	}
	
	public static bool s_disableBottomFloor = false;
	
	public GameObject m_globalFloor;
	public GameObject m_globalFloor_withTexture;
	public GameObject m_globalFloor_doublePadCase1;
	public GameObject m_globalFloor_doublePadCase2;

	public static void InitSettings() {
		// Damping is reset to 0 and raised to 1.75 only when the movable flag for the current
		// orientation is set.
		Camera.main.GetComponent<SmoothFollow>().widthDamping = 0;
		
		// sharedMaterial edits the material asset itself, so every renderer using it gets this
		// Fresnel size.
		mInstance.m_globalFloor.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fresnelsize", 0.27f);
		mInstance.m_globalFloor_withTexture.transform.position = new Vector3 (0f, -40f, 10f);

		if (Screen.width > Screen.height) {
			if (s_cameraMovableInX_rotationHorizontal) {
				Camera.main.GetComponent<SmoothFollow>().widthDamping = 1.75f;
			}

			// A camera group tilted 26 degrees or more on x gets the larger Fresnel size. In
			// landscape only, the textured floor also moves from z 10 to z 0.
			if (s_globalCameraGroupRotation_rotationHorizontal.x >= 26f){
				mInstance.m_globalFloor.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fresnelsize", 0.4f);
				mInstance.m_globalFloor_withTexture.transform.position = new Vector3 (0f, -40f, 0f);
			}
		} else {
			if (s_cameraMovableInX_rotationVertical) {
				Camera.main.GetComponent<SmoothFollow>().widthDamping = 1.75f;
			}

			if (s_globalCameraGroupRotation_rotationVertical.x >= 26f){
				mInstance.m_globalFloor.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fresnelsize", 0.4f);
			}
		}
		Camera.main.transform.parent.gameObject.GetComponent<GlobalCameraGroupMovement>().RepositionCamera();

		// With the bottom floor disabled, both regular floors are hidden and both double-pad
		// floors shown. Otherwise the double-pad floors are hidden and quality picks the floor:
		// FINE or FASTEST use the textured one, and any other level uses the plain one.
		if (s_disableBottomFloor) {
			mInstance.m_globalFloor_withTexture.SetActive(false);
			mInstance.m_globalFloor.SetActive(false);

			mInstance.m_globalFloor_doublePadCase1.SetActive(true);
			mInstance.m_globalFloor_doublePadCase2.SetActive(true);
		} else {
			mInstance.m_globalFloor_doublePadCase1.SetActive(false);
			mInstance.m_globalFloor_doublePadCase2.SetActive(false);
			if (ApplicationInitialSetup.s_qualitySettings == ApplicationInitialSetup.qualitySettingsEnum.QUALITY_FINE || ApplicationInitialSetup.s_qualitySettings == ApplicationInitialSetup.qualitySettingsEnum.QUALITY_FASTEST) {
				mInstance.m_globalFloor.SetActive(false);
				mInstance.m_globalFloor_withTexture.SetActive(true);
			}
			else {
				mInstance.m_globalFloor_withTexture.SetActive(false);
				mInstance.m_globalFloor.SetActive(true);
			}
		}

		// ScreenOverlay on the main camera is on only at QUALITY_BEAUTIFUL.
		if (ApplicationInitialSetup.s_qualitySettings == ApplicationInitialSetup.qualitySettingsEnum.QUALITY_BEAUTIFUL) {
			Camera.main.gameObject.GetComponent<ScreenOverlay> ().enabled = true;
		} else {
			Camera.main.gameObject.GetComponent<ScreenOverlay> ().enabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Adjust on screen change
		if (Screen.width > Screen.height && !m_widthBiggerThanHeight_prevFrame) {
			InitSettings();
		} else if (Screen.width < Screen.height && m_widthBiggerThanHeight_prevFrame) {
			InitSettings();
		}

		// A square screen fires neither switch branch above and is recorded here as portrait, so a
		// later change to landscape still triggers InitSettings.
		if (Screen.width > Screen.height) {
			m_widthBiggerThanHeight_prevFrame = true;
		} else {
			m_widthBiggerThanHeight_prevFrame = false;
		}
	}
}
