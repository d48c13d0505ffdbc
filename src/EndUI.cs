/*
 * Closing the ending screen reloads the first scene in the build.
 */
using UnityEngine.SceneManagement;

public class EndUI : BaseUI
{
    public void OnClickCloseUI()
    {
        SceneManager.LoadScene(0);
    }
}
