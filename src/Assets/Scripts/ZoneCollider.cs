using UnityEngine;

// Hanoi Type을 할당하는 ZoneCollide
public class ZoneCollider : MonoBehaviour
{
    public HanoiType type;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

// Hanoi Type 상수
public enum HanoiType
{
    /// <summary>
    /// Enum default, so an unassigned type field reads None.
    /// </summary>
    None,
    A,
    B,
    C
}
