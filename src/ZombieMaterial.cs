/*
 * Gives a zombie model a random texture on its own diffuse and dissolve materials, and plays a
 * fade-in on Start when setMaterialOnStart is true. When mainZombie is set, it receives the
 * texture index and the dissolve material, which its climb and death coroutines animate through
 * SetToTrans and SetToDiffuse.
 */
using UnityEngine;
using System.Collections;

public class ZombieMaterial : MonoBehaviour {
    public Texture[] textures;
    private Material original;
    public Material diffuse;
    public Material dissolve;
    public ZombieAI mainZombie;
    public int which;
    public bool setMaterialOnStart = true;

	/// <summary>
    /// Присваивает текстуру
	/// </summary>
    private void Start()
    {
        if (setMaterialOnStart)
        {
            SetTextureEnable();
        }
    }

    private void SetTextureEnable()
    {
        // The upper bound is excluded, so any texture index is valid.
        which = Random.RandomRange(0, textures.Length);
        if (mainZombie != null)
        {
            mainZombie.health.matId = which;
            mainZombie.climb.matControler = this;
        }
        
        // These copies keep each zombie's slice values from affecting the shared material assets.
        matDiff = new Material(diffuse);
        matTrans = new Material(dissolve);
        matDiff.mainTexture = textures[which];
        matTrans.mainTexture = textures[which];
        renderer.material = matDiff;
        if (mainZombie != null) mainZombie.climb.mat = matTrans;
        matTrans.SetFloat("_SliceAmountt", 1);
        StartCoroutine(AppearCo());
    }
    Material matTrans;
    Material matDiff;
	
	/// <summary>
    /// Прозрачный
	/// </summary>
    public void SetToTrans()
    {
        renderer.material = matTrans;
    }

	/// <summary>
    /// Непрозрачный
	/// </summary>
	
    public void SetToDiffuse()
    {
        renderer.material = matDiff;
    }

	/// <summary>
    /// При смену текстуры
	/// </summary>
    public void SetTexture(int i)
    {
        original = renderer.material;
        Material helper = new Material(original);
        helper.mainTexture = textures[i];
        renderer.material = helper;
    }

	
	/// <summary>
    /// Анимация появления
	/// </summary>
    IEnumerator AppearCo()
    {
        SetToTrans();
        matTrans.SetFloat("_SliceAmountt", 0);
        // 101 steps take the slice from 1 down to 0, each waiting at least 0.01 s.
        for (float i = 0; i <= 100; i++)
        {
            matTrans.SetFloat("_SliceAmount", 1 - i / 100);
            yield return new WaitForSeconds(0.01f);
        }
        SetToDiffuse();
    }
}
