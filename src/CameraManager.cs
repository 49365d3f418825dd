using UnityEngine;
using Cinemachine;
/// <summary>
/// Holds no behaviour, because both Unity callbacks are empty.
/// </summary>
public class CameraManager : MonoBehaviour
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
