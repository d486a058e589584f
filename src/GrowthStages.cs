using UnityEngine;

/// <summary>
/// Placeholder component; its lifecycle methods are empty.
/// </summary>
public class GrowthStages : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
