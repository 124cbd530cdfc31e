/*
 * Starts the Steam client once and records whether that failed. It then loads scene index 1 while
 * keeping this object alive, so the warning label and the client shutdown carry on across scenes.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SteamIntegration : MonoBehaviour
{
    // Placeholder for the store application id.
    private const uint SteamAppId = 0;

    private bool somethingWrong = false;
    // Start is called before the first frame update
    void Start()
    {
        try
        {
            SteamClient.Init(SteamAppId, true);
        }
        catch
        {
            // A failed start does not stop the game; the flag only drives the on-screen warning.
            somethingWrong = true;
        }

        // Kept across scene loads so OnGUI keeps drawing the warning and OnApplicationQuit still
        // shuts the client down.
        DontDestroyOnLoad(gameObject);
        SceneManager.LoadScene(1);
    }

    private void OnGUI()
    {
        if (!somethingWrong) return;
        GUI.Label(new Rect(10, 10, 300, 300), $"Something went wrong connecting to steam.\nAchievements may not be functional at this time.");
    }

    void OnApplicationQuit()
    {
        SteamClient.Shutdown();
    }
}
