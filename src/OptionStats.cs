// Volumes kept across scenes; SoundManager reads them and its sliders write them.
public static class OptionStats
{
    public static float musicvolume = 1f;
    public static float effectvolume = 1f;
}
