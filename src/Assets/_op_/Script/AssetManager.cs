/*
 * Lazily created singleton that loads audio clips from Unity's Resources folders by path.
 */
using UnityEngine;

/// <summary>
/// 资源管理器
/// </summary>
public class AssetManager
{
    private static AssetManager instance;
    public static AssetManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// 加载音频（从Resources加载，不用资源包名）
    /// </summary>
    public AudioClip LoadAudioClip(string name, string bundle)
    {
        // Resources.Load returns null when no clip exists at that path, so callers must handle a
        // missing clip.
        return Resources.Load<AudioClip>(name);
    }
}
