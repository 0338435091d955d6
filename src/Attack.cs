using UnityEngine;

/// <summary>
/// The zombie's attack zone.
/// </summary>
public class Attack : MonoBehaviour {
}
