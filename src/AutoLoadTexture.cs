/// <summary>
/// Once, when Unity calls Start, passes the configured textureName and aRenderer to
/// LoadCacheTexture on MonoSingleton&lt;TextureCacheLoader&gt;.instance, so both fields must be set
/// beforehand.
/// </summary>
public class AutoLoadTexture : UnityEngine.MonoBehaviour
{
	public string textureName;
	public UnityEngine.Renderer aRenderer;
	private void Start()
	{
		MonoSingleton<TextureCacheLoader>.instance.LoadCacheTexture(textureName, aRenderer);
	}
}
