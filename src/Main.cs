using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace D3.Mission01
{
    [BepInPlugin(GUID, Name, Version)]
    public class Main : BaseUnityPlugin
    {
        public const string GUID = "D3.Mission01"; //Identifier - put anything you want
        public const string Name = "Mission01"; //Name of the BepInEx mod manager menu
        public const string Version = "1.0.0"; //Number of the released version

        private static ConfigEntry<bool> configStartHighlights; //The slider responsible for activating the mission


        private void Awake()
        {
            configStartHighlights = Config.Bind("General", "Activate Mission", false); //The slider, 2nd field (orange) is the text what you see in the menu, it informs the player
            // Only the patch attributes inside Hooks get applied; both MiUpdate postfixes hook the
            // same method.
            new Harmony(GUID).CreateClassProcessor(typeof(Hooks)).Patch();
        }

        class Hooks
        {
            private static float lastRepeatTime; //A variable that seems to be used for waiting a specific amount until something happens
            private static bool needToEnableHighlights; //When this variable is true, then a code will enable the highlight
            private static bool repeatOn; //A boolean to Disable/Enable the key combination .. as performed in the MiGameInput_MiUpdate
            private static bool missionLoaded; //Is the 'mission' code loaded? Yes or No ..
            /// <summary>
            /// LoadImage replaces each texture's size and pixels with the PNG, so the 2x2 size is
            /// only a starting value and the same three objects are reused on every pass.
            /// </summary>
            private static readonly Texture2D diffTextureRay = new Texture2D(2, 2), diffTextureSoldier = new Texture2D(2, 2), diffTextureRoss = new Texture2D(2, 2); //Made once, then loaded again on each pass

            /// <summary>
            /// Main Task.
            ///
            /// Activate highlight at the start of the mission::
            ///     1) Find all objects that the player can interact with, Ross aka player // enemies // background objects, etc ..
            ///     2) Extension of the MonoBehaviour methods that are executed when we start the mission.
            ///        This patch should only run if the game will use the methods of the MiGameInput class.
            ///     
            ///     BepInEx's HarmonyX can intercept each even, by this way it can manipulate the game code!
            ///     The game side of things: changes can be still be detected when the we Arrive at a level to start to play.
            ///     
            /// </summary>
            [HarmonyPostfix, HarmonyPatch(typeof(MiGameInput), "MiStart")]
            internal static void MiGameInput_MiStart()
            {
                // The config entry is read only here, so a change in the menu takes effect at the
                // next MiStart.
                needToEnableHighlights = configStartHighlights.Value;
                missionLoaded = false;

                // Repeat starts on at every level start, so even with the config entry off the
                // highlight block runs once the 2 second timer below fires.
                repeatOn = true;

                lastRepeatTime = Time.time; //It will return the elapsed time since when we can start to play the mission, based on this we know Ross ID, could be 0 or 1, for example

                // Only this first Find is checked; the two lines after it rely on this check.
                if (GameObject.Find("character_ross_ply") == null) return; //No Ross here, a menu for example
                GameObject.Find("character_ross_ply").GetComponent<MiCharacter>().uiData.m_iSlotIndexMouse.value = 1; //Ross is the ID 1 ..
                GameObject.Find("character_ross_ply").GetComponent<MiCharacter>().uiData.m_iSlotIndexController.value = 1;

            }

            /// <summary>
            ///  We can use the following key to disable/enable the highlights anytime, ingame.
            ///  F11
            /// </summary>
            [HarmonyPostfix, HarmonyPatch(typeof(MiGameInput), "MiUpdate")]
            internal static void MiGameInput_MiUpdate()
            {
                if (Input.GetKeyDown(KeyCode.F11))
                {
                    // F11 always asks for one pass of highlights and lighting, whether it turns
                    // repeat on or off.
                    needToEnableHighlights = true;
                    missionLoaded = false;

                    if (repeatOn == true)
                    {
                        repeatOn = false;
                    }
                    else
                    {
                        repeatOn = true;
                    }
                }
            }

            /// <summary>
            /// highlights patch
            ///
            /// -Change target model → ERROR! When the mission starts the target model shows up as the soldier model.
            /// Unity engine - Textures have a wrapping mode that describes what happens to UV coordinates outside
            ///  in the 0..1 range, when textures are sampled with that UV coordinates (repeat or clamp)
            ///  
            /// -Change shadow intensity
            /// beacause of the lighting and/or shadow intensities, the highlight colors are different
            /// 
            /// </summary>
            [HarmonyPostfix, HarmonyPatch(typeof(MiGameInput), "MiUpdate")]
            public static void MiGameInput_MiUpdate_Highlights()
            {
              
                // needToEnableHighlights is left as it is here, so a pending pass waits until a
                // Harbor scene is found.
                if (GameObject.Find("SceneSettings_Harbor") == null) return; //Not the Harbor level: nothing to change
                MiMainDirectionalLight directionalLight = GameObject.Find("MiMainDirectionalLight").GetComponent<MiMainDirectionalLight>();
                SceneSettings sceneSettings = GameObject.Find("SceneSettings_Harbor").GetComponent<SceneSettings>();

                // Lighting is set once after each MiStart or F11, not every frame.
                if (missionLoaded == false)
                {
                    directionalLight.m_fIntensityShadow = 0.1f;
                    directionalLight.setLightShadowMode();

                    sceneSettings.m_bNight = true;

                    missionLoaded = true;
                }


                //When the key activated this code
                if(repeatOn == true)
                {
                    if (needToEnableHighlights == false)
                    {
                        // Example: lastRepeatTime 10.0, so at Time.time 12.01 a new pass is asked
                        // for and the timer restarts at 12.01. Each pass reads the three PNG files
                        // from disk again.
                        if (Time.time - lastRepeatTime > 2) //it seems that it will never lasts more than 2 seconds ..
                        {
                            needToEnableHighlights = true;
                            lastRepeatTime = Time.time;
                        }
                    }
                }



                // Every object named in this block has to exist, because GameObject.Find gives
                // null for a missing name and the call after it then throws.
                if (needToEnableHighlights == true)
                {

                    //Ross is the ID 1 ..
                    GameObject.Find("character_ross_ply").GetComponent<MiCharacter>().uiData.m_iSlotIndexMouse.value = 1; //Part of the highlight activation, not highlight color!
                    GameObject.Find("character_ross_ply").GetComponent<MiCharacter>().uiData.m_iSlotIndexController.value = 1;

                    GameObject.Find("character_ross_ply").GetComponent<MiCharacter>().uiData.lstrName = new MiLocaString(421750803); //Change Ross name to Junker (officer), or something else, and now the highlight is 'yellow', as an officer

                    //Get all models
                    SkinnedMeshRenderer getModelTargetFirearm = GameObject.Find("eny_gnc_target").GetComponent<SkinnedMeshRenderer>();
                    SkinnedMeshRenderer getModelTargetCloth = GameObject.Find("eny_gnc_target_cloth").GetComponent<SkinnedMeshRenderer>();
                    SkinnedMeshRenderer getModelObject = GameObject.Find("eny_gnc_simple_lantern_01").GetComponent<SkinnedMeshRenderer>();
                    SkinnedMeshRenderer getModelHat = GameObject.Find("ply_gnc_ross_hat_00").GetComponent<SkinnedMeshRenderer>();
                    SkinnedMeshRenderer getModelCloth = GameObject.Find("ply_gnc_ross_00").GetComponent<SkinnedMeshRenderer>();

                    // A scale of 0.5 samples half of the UV range on each axis, so the texture
                    // shows twice as large. Only eny_gnc_simple_02 uses it, and it keeps its own
                    // texture.
                    float scaleX = 0.5f;
                    float scaleY = 0.5f;
                    //texture for the target
                    string pathDirRay = @"Desperados III_Data/Resources/Textures/ray.png";
                    // The path is relative to the working directory of the game process, and
                    // ReadAllBytes throws if the file is not there.
                    byte[] pngRay = System.IO.File.ReadAllBytes(pathDirRay); //We can't directly use PNG as texture. Without these lines of codes was impossible to get the image in the game
                    diffTextureRay.LoadImage(pngRay);

                    //texture with the soldier for other random objects
                    string pathDirSoldier = @"Desperados III_Data/Resources/Textures/soldier.png";
                    byte[] pngSoldier = System.IO.File.ReadAllBytes(pathDirSoldier);
                    diffTextureSoldier.LoadImage(pngSoldier);

                    //texture for Ross
                    string pathDirRoss = @"Desperados III_Data/Resources/Textures/ross.png";
                    byte[] pngRoss = System.IO.File.ReadAllBytes(pathDirRoss);
                    diffTextureRoss.LoadImage(pngRoss);


                    //Set-up for models
                    SkinnedMeshRenderer getModelObject2 = GameObject.Find("eny_gnc_simple_02").GetComponent<SkinnedMeshRenderer>();
                    getModelObject2.material.mainTextureScale = new Vector2(scaleX, scaleY); //scale

                    SkinnedMeshRenderer getModelObject3 = GameObject.Find("eny_gnc_simple_03").GetComponent<SkinnedMeshRenderer>();
                    // The soldier renderers all share one Texture2D, so reloading it changes every
                    // one of them.
                    getModelObject3.material.mainTexture = diffTextureSoldier;

                    SkinnedMeshRenderer getModelObject4 = GameObject.Find("eny_gnc_simple_04").GetComponent<SkinnedMeshRenderer>();
                    getModelObject4.material.mainTexture = diffTextureSoldier;

                    getModelTargetFirearm.material.mainTexture = diffTextureRay;
                    getModelTargetCloth.material.mainTexture = diffTextureRay;
                    getModelObject.material.mainTexture = diffTextureSoldier; //Change the model to apply a texture to avoid soldier model



                    getModelHat.material.mainTexture = diffTextureRoss;
                    getModelCloth.material.mainTexture = diffTextureRoss;



                    //Enable Ross highligt for the first time.
                    GameObject.Find("ply_gnc_ross_00").GetComponent<HighlighterRenderer>().StartCoroutine("MiAwake");
                    GameObject.Find("ply_gnc_ross_hat_00").GetComponent<HighlighterRenderer>().StartCoroutine("MiAwake");

                    // Clearing the flag makes this a single pass per trigger; without it the files
                    // would be read and the coroutines started every frame.
                    needToEnableHighlights = false;
                }

            }


        }


    }
}
