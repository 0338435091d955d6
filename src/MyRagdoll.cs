using UnityEngine;

public class MyRagdoll : MonoBehaviour {
	/// <summary>
	/// Gets the dead zombie's texture.
	/// </summary>
	public ZombieMaterial skin;
}
