/*
 * Loads scenes by name; RestartScene reloads the active scene under its own name.
 */
using UnityEngine.SceneManagement;

public static class SceneController
{
    public static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public static void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
