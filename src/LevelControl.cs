/*
 * Loads one level's settings from two XML text assets and builds that level from a prefab under
 * Resources. It also counts the level's blocks so it can tell when the level is finished. Awake
 * parses the settings, sets gravity and creates the lists, but places no level objects. Reset
 * destroys everything spawned so far and calls InitLevel(true), which reads the settings again,
 * clones the tagged sections of the level prefab, adjusts floors and walls, and collects bounds
 * colliders and blocks. BlockDestroyed compares a static counter with the block count to switch to
 * the finished substate. Static getters expose both counts, and a comparer orders objects by
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Must sit on a GameObject that also has a BonusControl component, because SetupLevelFromXML reads
/// it through gameObject.GetComponent and registers each level's bonuses on it.
/// </summary>
public class LevelControl : MonoBehaviour {

    public GameObject m_levelLayouts;
    public GameObject m_levelEnvironment;
    public GameObject m_levelScriptedActions;
    public GameObject m_HUD;

    /// <summary>
    /// Parent of every cloned level section. Reset destroys all of its children, so anything placed
    /// under it is thrown away on each rebuild.
    /// </summary>
    public GameObject m_currentLevelParent;

    /// <summary>
    /// Static, so it is shared by every instance. It counts BlockDestroyed calls since the last
    /// Awake or Reset and is compared with s_initialNumberOfBlocks.
    /// </summary>
    private static int s_blocksDestroyedCounter;
    /// <summary>
    /// Set by InitLevel(true): each active Block-tagged object found in the layout adds one here
    /// and one entry to s_blocksPool.
    /// </summary>
    private static int s_initialNumberOfBlocks;

    /// <summary>
    /// Holds environment objects whose tag contains outsideOfGameplayAreaBoundingBox, so tags that
    /// only include that text are collected as well.
    /// </summary>
    private List<GameObject> m_levelBoundsColliders;
    /// <summary>
    /// Filled by the same search but with an exact tag match. It therefore holds a subset of
    /// m_levelBoundsColliders: an object whose tag only includes the text goes into the first list
    /// and not this one.
    /// </summary>
    private List<GameObject> m_levelBoundsColliders_withoutBottomCollider;
    /// <summary>
    /// Created once, and later emptied by Reset rather than replaced, so code that holds the list
    /// keeps a valid reference across rebuilds.
    /// </summary>
    public static List<GameObject> s_blocksPool;

    /// <summary>
    /// Must be created before InitLevel runs, because SetupLevelFromXML parses both assets with it.
    /// </summary>
    private XMLParser m_parser = null;
    /// <summary>
    /// Holds per-level camera, gameplay-flag, ball and bonus settings, looked up by the
    /// levelNameInSceneView text taken from the order file.
    /// </summary>
    public TextAsset m_levelConfigurationXMLFile;
    public TextAsset m_levelOrderXMLFile;
	
	/// <summary>
	/// Both ball values come from the matched level's ballSettings entry. If no configuration entry
	/// matches, they keep their previous values.
	/// </summary>
	public static float s_initialBallForce;
	public static float s_ballForceIncreasingFactor;

    /// <summary>
    /// The 1-based position of the current level in the order file, set while SetupLevelFromXML
    /// scans that file.
    /// </summary>
    private int m_levelNumber = 0;
    private string m_levelNameInSceneView;
    public static int s_levelsCount;

    /// <summary>
    /// 0.75 applies only until a configuration entry first matches. From then on, each matched
    /// level sets this to 1 unless the level gives its own value.
    /// </summary>
    public static float s_magnetChargeInitModificator = 0.75f;

    public GUIText m_levelNameDisplay = null;
    public GameObject m_currentLevelLayout = null;
    public GameObject m_currentLevelEnvironment = null;
    public GameObject m_currentLevelScriptedActions = null;

    public Material m_icyFloorMaterial;
    public Material m_icyWallsMaterial;



	// Use this for initialization
	void Awake () {

        // The counters are static, so they are zeroed here to drop any values left by an earlier
        // instance or scene.
        s_blocksDestroyedCounter = 0;
        s_initialNumberOfBlocks = 0;

        // Must come before InitLevel, which parses both XML assets with this parser.
        m_parser = new XMLParser();
        
        // Passing false applies the settings, sets gravity and creates the lists, then returns
        // before any prefab is cloned. The level objects appear only after a Reset.
        InitLevel(false);
	}

    /// <summary>
    /// Tears down in this order: counters, sections under the parent, pooled blocks, then both
    /// collider lists, and finally calls InitLevel(true). Destroy takes effect at the end of the
    /// frame, so the old objects still exist while InitLevel builds the new ones.
    /// </summary>
    public void Reset()
    {
        s_blocksDestroyedCounter = 0;
        s_initialNumberOfBlocks = 0;

        // Removes every child of the parent, including the layout, environment and scripted-action
        // clones from the previous InitLevel.
        foreach (Transform child in m_currentLevelParent.transform)
        {
            Destroy(child.gameObject);
        }

        // Blocks destroyed during play compare equal to null under Unity's overloaded check, so
        // they are skipped.
        foreach (GameObject block in s_blocksPool)
        {
            if (block != null)
            {
                Destroy(block);
            }
        }

        // Clearing keeps the same list instance, so the null check in InitLevel does not create a
        // new one.
        s_blocksPool.Clear();

        if (m_levelBoundsColliders != null)
        {
            foreach (GameObject block in m_levelBoundsColliders)
            {
                if (block != null)
                {
                    Destroy(block);
                }
            }
        }
        m_levelBoundsColliders.Clear();

        // This list is a subset of the first one, so the same objects can be passed to Destroy by
        // both loops.
        if (m_levelBoundsColliders_withoutBottomCollider != null)
        {
            foreach (GameObject block in m_levelBoundsColliders_withoutBottomCollider)
            {
                if (block != null)
                {
                    Destroy(block);
                }
            }
        }
        m_levelBoundsColliders_withoutBottomCollider.Clear();

        // Rebuilds the level, reading the current level number again from GameplayManagerScript.
        InitLevel(true);
    }

    /// <summary>
    /// Parses both files and clamps the selected level to the level count. It turns the level's
    /// position into a prefab name through the order file, then finds the configuration entry with
    /// the same name. That entry's values go into static fields on CameraSetup, SoundsManager and
    /// this class, into the GameplayManagerScript instance and into BonusControl.
    /// CameraSetup.InitSettings and the pad tilt then run whether or not an entry matched.
    /// </summary>
    private void SetupLevelFromXML()
    {
        XMLNode levelConfiguration = m_parser.Parse(m_levelConfigurationXMLFile.ToString());
        XMLNode levelOrder = m_parser.Parse(m_levelOrderXMLFile.ToString());

		// The count is parsed with int.Parse and no culture, so a missing or non-numeric value
		// throws FormatException here.
		s_levelsCount = int.Parse( levelOrder.GetValue("levels>0>numberOfLevels>0>_text") );

        // Clamps only from above. For example, with 40 levels and level 45 selected,
        // SetCurrentLevel(40, false) is called and the value is read again. A level of 0 or below
        // matches no position in the loop that follows.
        int selectedLevel = GameplayManagerScript.mInstance.GetCurrentLevel();
        if (selectedLevel > s_levelsCount)
        {
            GameplayManagerScript.mInstance.SetCurrentLevel(s_levelsCount, false);
            selectedLevel = GameplayManagerScript.mInstance.GetCurrentLevel();
        }

        // n is always i + 1, so the loop maps the 1-based level to a 0-based entry. Level 5 reads
        // level entry index 4, and at most one pass matches.
        int n = 0;
        for (int i = 0; i < s_levelsCount; ++i)
        {
            n++;
            if (n == GameplayManagerScript.mInstance.GetCurrentLevel())
            {
                m_levelNameInSceneView = levelOrder.GetValue("levels>0>level>" + i + ">levelNameInSceneView>0>_text");
                m_levelNumber = n;
            }
        }

        // Linear search by name. If several entries share the name, each one is applied in turn
        // and the last one's values remain. The search requires that the order file gave a name
        // for the current level.
        int levelsCountInConfig = int.Parse(levelConfiguration.GetValue("levels>0>numberOfLevels>0>_text"));
        for (int k = 0; k < levelsCountInConfig; ++k)
        {
            if (m_levelNameInSceneView.CompareTo(levelConfiguration.GetValue("levels>0>level>" + k + ">levelNameInSceneView>0>_text")) == 0)
            {
                // Parsing with the invariant culture means '.' is the decimal separator on every
                // device locale. Tag names such as xPosisionShift must match the XML exactly as
                // spelled here.
                CameraSetup.s_globalCameraGroupPosition_rotationVertical = new Vector3(	float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings>0>xPosisionShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                        float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings>0>yPosisionShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                        float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings>0>zPosisionShift>0>_text"), CultureInfo.InvariantCulture));

                CameraSetup.s_globalCameraGroupRotation_rotationVertical = new Vector3(    float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings>0>xRotationShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                        float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings>0>yRotationShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                        float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings>0>zRotationShift>0>_text"), CultureInfo.InvariantCulture));

                // The horizontal values start as copies of the vertical ones. Vector3 is a struct,
                // so they are independent copies.
                CameraSetup.s_globalCameraGroupPosition_rotationHorizontal = CameraSetup.s_globalCameraGroupPosition_rotationVertical;
                CameraSetup.s_globalCameraGroupRotation_rotationHorizontal = CameraSetup.s_globalCameraGroupRotation_rotationVertical;

                // The horizontal position and rotation differ from the vertical ones only when a
                // cameraSettings_HorizSpecial node exists.
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0") != null)
                {
                    CameraSetup.s_globalCameraGroupPosition_rotationHorizontal = new Vector3(float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0>xPosisionShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                            float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0>yPosisionShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                            float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0>zPosisionShift>0>_text"), CultureInfo.InvariantCulture));
                    CameraSetup.s_globalCameraGroupRotation_rotationHorizontal = new Vector3(float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0>xRotationShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                            float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0>yRotationShift>0>_text"), CultureInfo.InvariantCulture),
                                                                                            float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraSettings_HorizSpecial>0>zRotationShift>0>_text"), CultureInfo.InvariantCulture));
                }


                // Both directions default to movable. Only the exact text "no" turns movement off:
                // cameraMovableInX turns off both directions, and the _HorizSpecial node turns off
                // the horizontal one alone. Neither node can turn horizontal movement back on once
                // it is off.
                CameraSetup.s_cameraMovableInX_rotationVertical = true;
                CameraSetup.s_cameraMovableInX_rotationHorizontal = true;

                if (levelConfiguration.GetNode("levels>0>level>" + k + ">cameraMovableInX>0") != null && levelConfiguration.GetValue("levels>0>level>" + k + ">cameraMovableInX>0>_text") == "no")
                {
                    CameraSetup.s_cameraMovableInX_rotationVertical = false;
                    CameraSetup.s_cameraMovableInX_rotationHorizontal = false;
                }
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">cameraMovableInX_HorizSpecial>0") != null && levelConfiguration.GetValue("levels>0>level>" + k + ">cameraMovableInX_HorizSpecial>0>_text") == "no")
                {
                    CameraSetup.s_cameraMovableInX_rotationHorizontal = false;
                }

                //use default value - it should work in almost all cases
                Camera.main.transform.parent.GetComponentInChildren<CameraTargetControl>().m_maxSidePosition = 9999;

                // The CameraTargetControl is found among the children of the main camera's parent.
                // That parent must exist and hold the component, or the line above already throws.
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">cameraMaxXShift>0") != null)
                {
                    Camera.main.transform.parent.GetComponentInChildren<CameraTargetControl>().m_maxSidePosition = float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">cameraMaxXShift>0>_text"), CultureInfo.InvariantCulture);
                }

                // Reset to 1 for each matched level, so one level's override does not carry over
                // to the next. The flags below follow the same pattern.
                s_magnetChargeInitModificator = 1f;
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">magnetChargeInitModificator>0") != null)
                {
                    s_magnetChargeInitModificator = float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">magnetChargeInitModificator>0>_text"), CultureInfo.InvariantCulture);
                }

                CameraSetup.s_disableBottomFloor = false;
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">disableBottomFloor>0") != null && levelConfiguration.GetValue("levels>0>level>" + k + ">disableBottomFloor>0>_text") == "yes")
                {
                    CameraSetup.s_disableBottomFloor = true;
                }

                // Two booleans encode three states: "yes" sets ON, "no" sets OFF, and a missing
                // node or any other text leaves both false.
                GameplayManagerScript.mInstance.m_forceLightedFloorON = false;
                GameplayManagerScript.mInstance.m_forceLightedFloorOFF = false;
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">forceLightedFloor>0") != null)
                {
                    if (levelConfiguration.GetValue("levels>0>level>" + k + ">forceLightedFloor>0>_text") == "yes")
                    {
                        GameplayManagerScript.mInstance.m_forceLightedFloorON = true;
                    }
                    else if (levelConfiguration.GetValue("levels>0>level>" + k + ">forceLightedFloor>0>_text") == "no")
                    {
                        GameplayManagerScript.mInstance.m_forceLightedFloorOFF = true;
                    }
                }

                GameplayManagerScript.mInstance.m_forceMagneticPickups = false;
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">forceMagneticPickups>0") != null && levelConfiguration.GetValue("levels>0>level>" + k + ">forceMagneticPickups>0>_text") == "yes")
                {
                    GameplayManagerScript.mInstance.m_forceMagneticPickups = true;
                }

                SoundsManager.s_disableBlockFallSound = false;
                if (levelConfiguration.GetNode("levels>0>level>" + k + ">disableBlockFallSound>0") != null && levelConfiguration.GetValue("levels>0>level>" + k + ">disableBlockFallSound>0>_text") == "yes")
                {
                    SoundsManager.s_disableBlockFallSound = true;
                }
				
				// These values have no node check: a missing entry makes float.Parse throw and
				// stops the rest of the setup.
				s_initialBallForce = float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">ballSettings>0>initialForce>0>_text"), CultureInfo.InvariantCulture);
				s_ballForceIncreasingFactor = float.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">ballSettings>0>forceIncreasingFactor>0>_text"), CultureInfo.InvariantCulture);

                // Sets how many bonusAvailable entries are read below, by index from 0.
                int bonusesAvailable = int.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">bonusSettings>0>numberOfBonusesAvailable>0>_text"));

                string bonusType = null;
                int bonusProablity = -1;
                int bonusType_number = -1;

                // For each entry, the type text is mapped to a BonusControl constant. An unknown
                // type reaches the final continue and is not registered, so an earlier entry's
                // number is never reused for it.
                for (int bonusesCounter = 0; bonusesCounter < bonusesAvailable; ++bonusesCounter)
                {
                    bonusType = levelConfiguration.GetValue("levels>0>level>" + k + ">bonusSettings>0>bonusAvailable>" + bonusesCounter + ">type>0>_text");
                    bonusProablity = int.Parse(levelConfiguration.GetValue("levels>0>level>" + k + ">bonusSettings>0>bonusAvailable>" + bonusesCounter + ">probability>0>_text"));

                    if (bonusType == "BONUS_TYPE_MULTI_BALL2")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_MULTI_BALL2;
                    }
                    else if (bonusType == "BONUS_TYPE_MULTI_BALL3")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_MULTI_BALL3;
                    }
                    else if (bonusType == "BONUS_TYPE_BIG_BALL")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_BIG_BALL;
                    }
                    else if (bonusType == "BONUS_TYPE_SMALL_BALL")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_SMALL_BALL;
                    }
                    else if (bonusType == "BONUS_TYPE_SEAL_GAP")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_SEAL_GAP;
                    }
                    else if (bonusType == "BONUS_TYPE_WIDE_PAD")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_WIDE_PAD;
                    }
                    else if (bonusType == "BONUS_TYPE_SMALL_PAD")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_SMALL_PAD;
                    }
                    else if (bonusType == "BONUS_TYPE_FROG_VIEW")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_FROG_VIEW;
                    }
                    else if (bonusType == "BONUS_TYPE_EXPLODING_BALL")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_EXPLODING_BALL;
                    }
                    else if (bonusType == "BONUS_TYPE_FAST_BALL")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_FAST_BALL;
                    }
                    else if (bonusType == "BONUS_TYPE_DRUNK_BALL")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_DRUNK_BALL;
                    }
                    else if (bonusType == "BONUS_TYPE_MULTI_BALL_MINI")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_MULTI_BALL_MINI;
                    }
                    else if (bonusType == "BONUS_TYPE_MAGNETIC_BLOCKS")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_MAGNETIC_BLOCKS;
                    }
                    else if (bonusType == "BONUS_TYPE_STICKY_PAD")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_STICKY_PAD;
                    }
                    else if (bonusType == "BONUS_TYPE_INSTANT_CHARGE")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_INSTANT_CHARGE;
                    }
                    else if (bonusType == "BONUS_TYPE_ELECTRIC_BALL")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_ELECTRIC_BALL;
                    }
                    else if (bonusType == "BONUS_TYPE_THUNDER_STRIKE")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_THUNDER_STRIKE;
                    }
                    else if (bonusType == "BONUS_TYPE_SEAL_GAP_3SEC")
                    {
                        bonusType_number = BonusControl.BONUS_TYPE_SEAL_GAP_3SEC;
                    }
                    else
                    {
                        continue;
                    }

                    // Registers the bonus with its parsed probability on the sibling BonusControl
                    // component.
                    gameObject.GetComponent<BonusControl>().SetBonusAvailableOnLevel(bonusType_number, bonusProablity);
                }

                // PlayerPrefs.GetInt returns 0 for a missing key, so these features are off unless
                // stored. Each one adds its bonus at 15 only when the configuration did not
                // already list it, so a configured probability takes precedence.
                if (PlayerPrefs.GetInt("m_moreMultiballsFeatureActive") != 0)
                {
                    if (gameObject.GetComponent<BonusControl>().IsBonusAvailableOnLevel(BonusControl.BONUS_TYPE_MULTI_BALL2) == false)
                    {
                        gameObject.GetComponent<BonusControl>().SetBonusAvailableOnLevel(BonusControl.BONUS_TYPE_MULTI_BALL2, 15);
                    }
                }

                if (PlayerPrefs.GetInt("m_moreElectricballFeatureActive") != 0)
                {
                    if (gameObject.GetComponent<BonusControl>().IsBonusAvailableOnLevel(BonusControl.BONUS_TYPE_ELECTRIC_BALL) == false)
                    {
                        gameObject.GetComponent<BonusControl>().SetBonusAvailableOnLevel(BonusControl.BONUS_TYPE_ELECTRIC_BALL, 15);
                    }
                }
            }
        }

        // Runs after all CameraSetup statics are set, even if no configuration entry matched and
        // they hold earlier values.
        CameraSetup.InitSettings();

        // The pad's x angle depends on the horizontal camera rotation: for example, x = 30 tilts
        // the pad to 3 and x = 20 tilts it to -10. The pad's y and z angles are kept.
        if (CameraSetup.s_globalCameraGroupRotation_rotationHorizontal.x >= 26)
        {
            GameplayManagerScript.mInstance.m_padObject.transform.localEulerAngles = new Vector3(3, GameplayManagerScript.mInstance.m_padObject.transform.localEulerAngles.y, GameplayManagerScript.mInstance.m_padObject.transform.localEulerAngles.z);
        }
        else
        {
            GameplayManagerScript.mInstance.m_padObject.transform.localEulerAngles = new Vector3(-10, GameplayManagerScript.mInstance.m_padObject.transform.localEulerAngles.y, GameplayManagerScript.mInstance.m_padObject.transform.localEulerAngles.z);
        }

        GameplayManagerScript.mInstance.SetNewLevelLoaded(true);
    }
	


    /// <summary>
    /// Sets gravity and settings and creates the lists, then stops if the flag is false. Otherwise
    /// it replaces the previous sections with clones of the prefab's tagged children and adjusts
    /// floors and walls. It then collects bounds colliders and active blocks, and finally lets the
    /// scripted actions and the label refer to the new level.
    /// </summary>
    private void InitLevel(bool p_loadActualLevel = true)
    {
        Debug.Log("InitLevel");



        // World gravity is set on every call and replaces the project's physics setting.
        Physics.gravity = new Vector3(0, -19, 0);

        SetupLevelFromXML();

		// s_blocksPool is static, so a list made by an earlier instance is reused here.
		if (s_blocksPool == null)
        {
            s_blocksPool = new List<GameObject>();
		}

		if (m_levelBoundsColliders == null)
		{
			m_levelBoundsColliders = new List<GameObject>();
		}

        if (m_levelBoundsColliders_withoutBottomCollider == null)
        {
            m_levelBoundsColliders_withoutBottomCollider = new List<GameObject>();
        }


        // With false, no objects are loaded and the block counters stay at zero.
        if (p_loadActualLevel == false)
        {
            return;
        }


        Resources.UnloadUnusedAssets();


        // After a Reset these sections are children already passed to Destroy, which is still
        // pending, so the references are not null. DestroyImmediate removes them at once, so the
        // next UnloadUnusedAssets can free their assets.
        if (m_currentLevelLayout != null)
        {
            DestroyImmediate(m_currentLevelLayout);
            m_currentLevelLayout = null;
        }
        if (m_currentLevelEnvironment != null)
        {
            DestroyImmediate(m_currentLevelEnvironment);
            m_currentLevelEnvironment = null;
        }
        if (m_currentLevelScriptedActions != null)
        {
            DestroyImmediate(m_currentLevelScriptedActions);
            m_currentLevelScriptedActions = null;
        }


        Resources.UnloadUnusedAssets();
                
        // Loads Resources/Levels/Full/ followed by the level name. The prefab itself is never
        // placed in the scene: only its direct children with the three tags are cloned.
        GameObject myPrefab = Resources.Load("Levels/Full/" + m_levelNameInSceneView, typeof(GameObject)) as GameObject;

        Debug.Log("m_levelNameInSceneView = " + m_levelNameInSceneView);

        if (myPrefab == null)
        {
            Debug.Log("myPrefab = null");
        }
        Debug.Log("myPrefab = " + myPrefab);
        // Requires the prefab to exist, because its transform is read here directly. The logs
        // above only report a null result.
        foreach (Transform child in myPrefab.transform)
        {
            if (child.CompareTag("_LevelBlockLayouts"))
            {
                // Any child with another tag is ignored. If several children share a tag, all of
                // them are cloned and parented, but only the last one stays in the field.
                m_currentLevelLayout = Instantiate(child.gameObject);
                m_currentLevelLayout.transform.parent = m_currentLevelParent.transform;
                m_currentLevelLayout.SetActive(true);
                // Strips Unity's clone suffix so the name matches the prefab child, for example
                // "Layout(Clone)" becomes "Layout".
                m_currentLevelLayout.name = m_currentLevelLayout.name.Replace("(Clone)", string.Empty);
            }
            else if (child.CompareTag("_LevelEnvironment"))
            {
                m_currentLevelEnvironment = Instantiate(child.gameObject);
                m_currentLevelEnvironment.transform.parent = m_currentLevelParent.transform;
                m_currentLevelEnvironment.SetActive(true);
                m_currentLevelEnvironment.name = m_currentLevelEnvironment.name.Replace("(Clone)", string.Empty);
            }
            else if (child.CompareTag("_LevelScriptedActions"))
            {
                m_currentLevelScriptedActions = Instantiate(child.gameObject);
                m_currentLevelScriptedActions.transform.parent = m_currentLevelParent.transform;
                m_currentLevelScriptedActions.SetActive(true);
                m_currentLevelScriptedActions.name = m_currentLevelScriptedActions.name.Replace("(Clone)", string.Empty);
            }
        }

        // After cloning, unreferenced assets are unloaded and a full garbage collection is forced.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();






        if (m_currentLevelEnvironment == null)
        {
            Debug.Log("m_currentLevelEnvironment = null");
        }
        Debug.Log("m_currentLevelEnvironment = " + m_currentLevelEnvironment);

        // Requires that the prefab had an _LevelEnvironment child, because its transform is walked
        // directly.
        foreach (Transform child in m_currentLevelEnvironment.transform)
        {
            // Matches any tag that contains "floor". Floors at positive z hide their
            // floorBottomLine children, and every matched floor gets the icy floor material.
            if (child.tag.Contains("floor") == true)
            {
                Vector3 pos = child.position;
                if (pos.z > 0)
                {
                    foreach (Transform innerChild in child)
                    {
                        if (innerChild.CompareTag("floorBottomLine"))
                        {
                            innerChild.gameObject.SetActive(false);
                        }
                    }
                }

                child.gameObject.GetComponent<Renderer>().material = m_icyFloorMaterial;
            }
            
            // Searches only three depths: the child, its children and their children. Deeper
            // matches are not collected.
            if (child.tag.Contains("outsideOfGameplayAreaBoundingBox") == true)
            {
                m_levelBoundsColliders.Add(child.gameObject);
            }

            foreach (Transform innerChild in child)
            {
                if (innerChild.tag.Contains("outsideOfGameplayAreaBoundingBox") == true)
                {
                    m_levelBoundsColliders.Add(innerChild.gameObject);
                }
                foreach (Transform innerChild2 in innerChild)
                {
                    if (innerChild2.tag.Contains("outsideOfGameplayAreaBoundingBox") == true)
                    {
                        m_levelBoundsColliders.Add(innerChild2.gameObject);
                    }
                }
            }

            // Equals instead of Contains means only the exact tag is collected here, over the same
            // three depths.
            if (child.tag.Equals("outsideOfGameplayAreaBoundingBox") == true)
            {
                m_levelBoundsColliders_withoutBottomCollider.Add(child.gameObject);
            }

            foreach (Transform innerChild in child)
            {
                if (innerChild.tag.Equals("outsideOfGameplayAreaBoundingBox") == true)
                {
                    m_levelBoundsColliders_withoutBottomCollider.Add(innerChild.gameObject);
                }
                foreach (Transform innerChild2 in innerChild)
                {
                    if (innerChild2.tag.Equals("outsideOfGameplayAreaBoundingBox") == true)
                    {
                        m_levelBoundsColliders_withoutBottomCollider.Add(innerChild2.gameObject);
                    }
                }
            }





            // wallIcy is tested first, because those names also contain "wall" and would otherwise
            // take the second branch.
            if (child.name.Contains("wallIcy") == true)
            {
                foreach (Transform innerChild in child)
                {
                    // The TopLine name is tested first because it also contains "wallSqueares".
                    if (innerChild.name.Contains("wallSquearesTopLine") == true)
                    {
                        innerChild.gameObject.SetActive(false);
                    }
                    else if (innerChild.name.Contains("wallSqueares") == true)
                    {
                        // Adding (0.47 minus the current y) makes the y scale exactly 0.47,
                        // whatever it was before.
                        innerChild.localScale += new Vector3(0, 0.47f - innerChild.localScale.y, 0);
                    }
                }
            }
            else if (child.name.Contains("wall") == true)
            {
                foreach (Transform innerChild in child)
                {
                    if (innerChild.name.Contains("wallSquearesTopLine") == true)
                    {
                        innerChild.gameObject.SetActive(false);
                    }
                    else if (innerChild.name.Contains("wallSqueares") == true)
                    {

                        // In level 3 the squares keep their prefab scale.
                        if (GameplayManagerScript.mInstance.GetCurrentLevel() == 3)
                        {
                            continue;
                        }

                        // Adding y times 30 multiplies y by 31 in the listed levels, and adding y
                        // times 19 multiplies it by 20 elsewhere. For example, y = 0.1 becomes 3.1
                        // or 2.0.
                        if (GameplayManagerScript.mInstance.GetCurrentLevel() == 16
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 32
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 33
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 36
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 39
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 52
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 53
                            || GameplayManagerScript.mInstance.GetCurrentLevel() == 54)
                        {
                            innerChild.localScale += new Vector3(0, innerChild.localScale.y * 30, 0);
                        }
                        else
                        {
                            innerChild.localScale += new Vector3(0, innerChild.localScale.y * 19, 0);
                        }
                    }
                }
            }
        }


        // Blocks are searched up to six levels deep, from child down to innerChild5. Objects that
        // are inactive in the hierarchy are not counted, so they are never needed to finish the
        // level.
        foreach (Transform child in m_currentLevelLayout.transform)
        {
            if (child.tag.Contains("Block") == true && child.gameObject.activeInHierarchy == true)
            {
                s_blocksPool.Add(child.gameObject);
                s_initialNumberOfBlocks++;
            }

            foreach (Transform innerChild in child)
            {
                if (innerChild.tag.Contains("Block") == true && innerChild.gameObject.activeInHierarchy == true)
                {
                    s_blocksPool.Add(innerChild.gameObject);
                    s_initialNumberOfBlocks++;
                }
                foreach (Transform innerChild2 in innerChild)
                {
                    if (innerChild2.tag.Contains("Block") == true && innerChild2.gameObject.activeInHierarchy == true)
                    {
                        s_blocksPool.Add(innerChild2.gameObject);
                        s_initialNumberOfBlocks++;
                    }
                    foreach (Transform innerChild3 in innerChild2)
                    {
                        if (innerChild3.tag.Contains("Block") == true && innerChild3.gameObject.activeInHierarchy == true)
                        {
                            s_blocksPool.Add(innerChild3.gameObject);
                            s_initialNumberOfBlocks++;
                        }
                        foreach (Transform innerChild4 in innerChild3)
                        {
                            if (innerChild4.tag.Contains("Block") == true && innerChild4.gameObject.activeInHierarchy == true)
                            {
                                s_blocksPool.Add(innerChild4.gameObject);
                                s_initialNumberOfBlocks++;
                            }
                            foreach (Transform innerChild5 in innerChild4)
                            {
                                if (innerChild5.tag.Contains("Block") == true && innerChild5.gameObject.activeInHierarchy == true)
                                {
                                    s_blocksPool.Add(innerChild5.gameObject);
                                    s_initialNumberOfBlocks++;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Optional section. Every direct child must carry a ScriptedActionController, and this
        // call runs only after the new sections exist and the blocks have been pooled.
        if (m_currentLevelScriptedActions != null)
        {
            foreach (Transform child in m_currentLevelScriptedActions.transform)
            {
                child.gameObject.GetComponent<ScriptedActionController>().ReplaceConectedObjects();
            }
        }

        // The label is optional and shows the prefab name that was loaded.
        if (m_levelNameDisplay != null)
        {
            m_levelNameDisplay.text = "Level file: " + m_levelNameInSceneView;
        }

    }// END InitLevel()






    // METHODS SET

    public void BlockDestroyed()
    {
        // Each call counts one block. For example, with 10 blocks the 9th call reports the last
        // block and the 10th switches to the finished substate. With 1 block the first call
        // finishes the level without a last-block report, and any call past the count switches
        // again.
        s_blocksDestroyedCounter++;

        if (s_blocksDestroyedCounter >= s_initialNumberOfBlocks)
        {
            GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED, false, false);
        }

        if (s_blocksDestroyedCounter == (s_initialNumberOfBlocks - 1))
        {
            GameplayManagerScript.mInstance.PlayingWithLastBlockOnBoard();
        }
    }


    // METHODS GET

    public static int GetNumberOfBlocksDestroyed()
    {
        // Static, so these counts can be read without a reference to the component.
        return s_blocksDestroyedCounter;
    }
    public static int GetNumberOfInitialBlocks()
    {
        return s_initialNumberOfBlocks;
    }
    public List<GameObject> GetLevelBoundsColliders()
    {
        // Returns the live list, not a copy. Reset empties it, and InitLevel(true) fills the same
        // instance again.
        return m_levelBoundsColliders;
    }
    public List<GameObject> GetLevelBoundsColliders_withoutBottomCollider()
    {
        return m_levelBoundsColliders_withoutBottomCollider;
    }

}// END LevelControl















///////////////////////////////////////


public class sortOnPosition : IComparer<GameObject>
{
    /// <summary>
    /// Gives a descending order by z, then ascending by x, and treats a null object as equal to
    /// anything. For example, z = 5 against z = 2 returns -1, so the first object comes first. With
    /// equal z, x = 1 against x = 3 also returns -1.
    /// </summary>
    public int Compare(GameObject a, GameObject b)
    {
        if (a == null || b == null)
        {
            return 0;
        }

        if (a.transform.position.z < b.transform.position.z)
        {
            return 1;
        }
        if (a.transform.position.z > b.transform.position.z)
        {
            return -1;
        }

        if (a.transform.position.x > b.transform.position.x)
        {
            return 1;
        }
        if (a.transform.position.x < b.transform.position.x)
        {
            return -1;
        }

        return 0;
    }
}
