/// <summary>
/// Draws a centered splash image, waits just over one second of game time after Start, then loads
/// the MapEditor scene.
/// </summary>
[System.Serializable]
public class Splash_Editor : UnityEngine.MonoBehaviour {
    public UnityEngine.Texture2D Splash;
    public float sT;
    public int gogo;
    public Splash_Editor() {
    }
    public virtual void Start() {
        // Time.time follows the time scale, so a zero scale left by an earlier scene would stop
        // the timer from advancing.
        UnityEngine.Time.timeScale = 1f;
        sT = UnityEngine.Time.time;
    }
    /// <summary>
    /// The offsets 400 and 243 are half of the 800x487 size, which centers the image.
    /// </summary>
    public virtual void OnGUI() => UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 400, UnityEngine.Screen.height / 2 - 243, 800, 487), Splash);
    public virtual void Update() {
        if (!(UnityEngine.Time.time <= sT + 1f)) Gogo();
    }
    public virtual void Gogo() => UnityEngine.Application.LoadLevel("MapEditor");
}
