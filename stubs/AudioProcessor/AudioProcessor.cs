// Stand-in for the AudioProcessor component, the type of MusicColor's _processor field: type only.
public class AudioProcessor : UnityEngine.MonoBehaviour { }
