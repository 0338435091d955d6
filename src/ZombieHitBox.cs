using UnityEngine;

/// <summary>
/// Adds maxDamage as a flat bonus to every hit before passing it on.
/// </summary>
public class ZombieHitBox : MonoBehaviour {

    public float maxDamage; // урон
    public ZombieAI healthObject; //скрипт хелс
    public bool isHead; // Хэдшот
	
	/// <summary>
	/// наносит урон зомби
	/// </summary>
    private void ApplyDamage(float damage)
    {
        if (isHead)
        {
            print("Headshot");
        }
        healthObject.AddDamage(damage+maxDamage, isHead);
    }
	
}
