/*
 * Sets up a play session when the component is enabled: it picks and stores the player's game
 * mode, with a random A/B split on the first launch, loads balance data, spawns prefabs that
 * persist across scenes, and raises the start-game action. The end-game action is raised when the
 * application quits.
 */
using System;
using System.Collections.Generic;
using CORE;
using CORE.Extensions;
using UnityEngine;

public class LoadingController : MultiSceneSingletonGameObject<LoadingController>
{
    [SerializeField]
    private List<GameObject> m_Prefabs;
    [SerializeField]
    private List<GameObject> m_DebugPrefabs;
    public void OnEnable()
    {
        // Read before FirstStart is cleared below, so StartGame still receives true on the first
        // launch.
        var firstStart = PlayerData.FirstStart;
        if (firstStart)
        {
            PlayerData.ABTest = true;
            // The integer Range excludes 10, so 0, 1 and 2 give mode A: about 30% A and 70% B.
            var random = UnityEngine.Random.Range(0,10);
            if (random < 3)
            {
                PlayerData.Mode = GameMode.A;
            }
            else
            {
                PlayerData.Mode = GameMode.B;
            }
            PlayerData.FirstStart = false;
        }
        else
        {
            // Returning players with no stored mode get A and are left out of the A/B report.
            if (!PlayerData.Mode.HasValue)
            {
               PlayerData.ABTest = false; 
               PlayerData.Mode = GameMode.A;
            }
        }
        if (PlayerData.ABTest)
        {
            this.Invoke(() =>
            {
                ActionController.ABTest.Invoke(1, PlayerData.Mode.Value);
            });    
        }
        


        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        }
        Balance.InitData();
        Balance.UpdateBalance(null);
        
        foreach (var prefab in m_Prefabs)
        {
            var go = Instantiate(prefab);
            // Keeps each spawned prefab alive across scene loads.
            DontDestroyOnLoad(go);
        }

        var ads = ADSManager.Instance;
        var iap = IAPManager.Instance;
        this.Invoke(() =>
        {
            ActionController.StartGame.Invoke(firstStart);
        }); 
        

    }

    private void OnApplicationQuit()
    {
        ActionController.EndGame.Invoke();
    }
}
