// Stand-in for the RCC car-controller asset: only the static obj and the two steering flags that
// GameM sets. It drives no car.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public static RCCCarControllerV2 obj;
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;

    void Awake()
    {
        obj = this;
    }
}
