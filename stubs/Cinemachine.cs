// Stand-in for Cinemachine: a virtual camera whose noise component is on the same object.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() => GetComponent<T>();
    }

    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public float m_AmplitudeGain;
    }
}
