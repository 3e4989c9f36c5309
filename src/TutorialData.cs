/// <summary>
/// A plain holder of fourteen public boolean flags, one per named screen or step, with no methods
/// or logic.
/// </summary>
public class TutorialData
{
    public bool home;
    public bool play_song_select;
    public bool play_song_config;
    public bool play_brirolio_select;
    public bool play_movie;
    public bool play_battle;
    public bool result_score;
    public bool result_item;
    public bool brirolio_top;
    public bool brirolio_score;
    public bool brirolio_edit;
    public bool brirolio_mybrirolio;
    public bool story;
    public bool clear;
}
