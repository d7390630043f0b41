/// <summary>
/// Switches a planet's appearance between a barren look and a terraformed look, and keeps its cloud
/// layers and a satellite turning. Start applies the barren look. Reset(typ) then chooses either
/// look by writing a surface texture and shader colors on newMars, a tint on Atmo, and an alpha on
/// both cloud materials. Update rotates the two cloud layers in opposite directions and turns the
/// satellite every frame. The static lerpProg is shared across instances, and both Start and Reset
/// zero it.
/// </summary>
[System.Serializable]
public class marsClouds : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Holds 0 for the barren look and 1 for the terraformed look; Start and Reset write it.
    /// </summary>
    public int terraformed;
    public UnityEngine.Material marsMat;
    public UnityEngine.Material marsMatTerr;
    public UnityEngine.GameObject cloud1;
    public UnityEngine.GameObject cloud2;
    public UnityEngine.GameObject sat;
    public float speed;
    /// <summary>
    /// Static, so every marsClouds instance shares one value; Start and Reset set it back to 0.
    /// </summary>
    [System.NonSerialized]
    public static float lerpProg;
    public UnityEngine.GameObject newMars;
    [System.NonSerialized]
    public static int marsType;
    public UnityEngine.GameObject Atmo;
    public UnityEngine.Texture2D mTex1;
    public UnityEngine.Texture2D mTex2;
    public UnityEngine.Shader winShader;
    
    public marsClouds()
    {
    }
    
    public virtual void  Start()
    {
        terraformed = 0;
        lerpProg = 0;
        speed = 0.1f;
        Atmo.GetComponent<UnityEngine.Renderer>().material.SetColor("_Color", new UnityEngine.Color(0.972549f, 0.38039216f, 0f));
        if (terraformed == 1)
            newMars.GetComponent<UnityEngine.Renderer>().material = marsMatTerr;
        else
        {
            newMars.GetComponent<UnityEngine.Renderer>().material = marsMat;
            float a;
            a = 0f;
            UnityEngine.Color b;
            // Color is a struct, so the alpha is changed on a copy that must be assigned back to
            // the material to take effect; 0 is the barren-state cloud alpha, against 0.3 when
            // terraformed.
            b = cloud1.GetComponent<UnityEngine.Renderer>().material.color;
            b.a = a;
            cloud1.GetComponent<UnityEngine.Renderer>().material.color = b;
            float c;
            c = 0f;
            UnityEngine.Color d;
            d = cloud2.GetComponent<UnityEngine.Renderer>().material.color;
            d.a = c;
            cloud2.GetComponent<UnityEngine.Renderer>().material.color = d;
            // Here the barren texture goes on this object's own renderer, not on newMars.
            GetComponent<UnityEngine.Renderer>().material.SetTexture("_DiffuseMap", mTex1);
        }
    }
    
    public virtual void  Update()
    {
        // Each frame turns deltaTime times 2 degrees about Y, so 2 degrees per second at any frame
        // rate; at 60 fps that is about 0.033 degrees a frame.
        cloud1.transform.Rotate(0, UnityEngine.Time.deltaTime * 2, 0);
        cloud2.transform.Rotate(0, -UnityEngine.Time.deltaTime * 2, 0);
        // The satellite turns at 4 degrees per second, twice the cloud rate.
        sat.transform.Rotate(0, UnityEngine.Time.deltaTime * 4, 0);
    }
    
    public virtual void  Reset( int typ )
    {
        // Only 0 selects the barren look; any other value, such as 1 or 2, selects the terraformed
        // one.
        if (typ == 0)
        {
            terraformed = 0;
            newMars.GetComponent<UnityEngine.Renderer>().material.SetTexture("_DiffuseMap", mTex1);
            newMars.GetComponent<UnityEngine.Renderer>().material.SetColor("_DiffuseColor", new UnityEngine.Color(0.5372549f, 0.45490196f, 0.43137255f));
            newMars.GetComponent<UnityEngine.Renderer>().material.SetColor("_AtmColor", new UnityEngine.Color(1f, 0.7607843f, 0.6039216f));
            newMars.GetComponent<UnityEngine.Renderer>().material.SetColor("_EmissionColor", new UnityEngine.Color(0.8392157f, 0.39607844f, 0.15294118f));
            Atmo.GetComponent<UnityEngine.Renderer>().material.SetColor("_Color", new UnityEngine.Color(0.972549f, 0.38039216f, 0f));
            float a;
            a = 0f;
            UnityEngine.Color b;
            b = cloud1.GetComponent<UnityEngine.Renderer>().material.color;
            b.a = a;
            cloud1.GetComponent<UnityEngine.Renderer>().material.color = b;
            float c;
            c = 0f;
            UnityEngine.Color d;
            d = cloud2.GetComponent<UnityEngine.Renderer>().material.color;
            d.a = c;
            cloud2.GetComponent<UnityEngine.Renderer>().material.color = d;
        }
        else
        {
            terraformed = 1;
            newMars.GetComponent<UnityEngine.Renderer>().material.SetTexture("_DiffuseMap", mTex2);
            newMars.GetComponent<UnityEngine.Renderer>().material.SetColor("_DiffuseColor", new UnityEngine.Color(0.5372549f, 0.45490196f, 0.43137255f));
            newMars.GetComponent<UnityEngine.Renderer>().material.SetColor("_AtmColor", new UnityEngine.Color(1f, 0.7607843f, 0.6039216f));
            // A pale cyan tint replaces the orange atmosphere used in the barren state.
            Atmo.GetComponent<UnityEngine.Renderer>().material.SetColor("_Color", new UnityEngine.Color(0.70980394f, 1f, 1f));
            newMars.GetComponent<UnityEngine.Renderer>().material.SetColor("_EmissionColor", new UnityEngine.Color(0.8392157f, 0.39607844f, 0.15294118f));
            float e;
            // Terraformed clouds are given alpha 0.3, where the barren state sets 0.
            e = 0.3f;
            UnityEngine.Color f;
            f = cloud1.GetComponent<UnityEngine.Renderer>().material.color;
            f.a = e;
            cloud1.GetComponent<UnityEngine.Renderer>().material.color = f;
            float g;
            g = 0.3f;
            UnityEngine.Color h;
            h = cloud2.GetComponent<UnityEngine.Renderer>().material.color;
            h.a = g;
            cloud2.GetComponent<UnityEngine.Renderer>().material.color = h;
        }
        lerpProg = 0;
    }
    
    public virtual void  Main()
    {
    }
}
