/// <summary>
/// Removes its GameObject from the scene five seconds after the component starts.
/// </summary>
[System.Serializable]
public class meltdown : UnityEngine.MonoBehaviour
{
    
    public meltdown()
    {
    }
    
    public virtual void  Start()
    {
        UnityEngine.Object.Destroy(gameObject, 5);
    }
    
    public virtual void  Main()
    {
    }
}
