/*
 * On-screen text log: ShowMsg puts each new message above the older ones, and OnGUI draws the
 * whole log in red 30-point text. Start turns drawing off, so the log stays hidden unless enable
 * is set to true again.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour 
{
    bool enable = true; 
    string info = "";
    private static GUIManager instance;

    void Start ()
    {
        enable = false;
        DontDestroyOnLoad(this);
        instance = this;
    }
	
	void Update ()
    {
	    
	}

    public void ShowMsg(string Msg)
    {
        info = Msg + "\n\r"+info;
    }

    public static GUIManager Instance
    {
        get 
        {
            if (instance == null)
            {
                // Creates a host GameObject when none has registered yet.
                instance = new GameObject("GUIManager").AddComponent<GUIManager>();
            }
            return GUIManager.instance; 
        }
    }

    void OnGUI()
    {
        if (!enable) return;
        GUIStyle mGUIStyle = new GUIStyle();
        mGUIStyle.fontSize = 30;
        mGUIStyle.normal.textColor = Color.red;
        GUILayout.Label(info, mGUIStyle);
    }
}
