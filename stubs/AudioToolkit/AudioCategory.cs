// Stand-in for Audio Toolkit's AudioCategory (global namespace): a named group of sounds with a volume.
public class AudioCategory
{
    public AudioCategory()
    {
        Volume = 1f;
    }

    public float Volume { get; set; }
}
