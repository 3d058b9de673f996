/// <summary>
/// Holds a vocabulary item's fixed word and meaning plus per-play progress: sequence counters, star
/// and score values, the expected answer, and stage and game-mode flags. init resets that progress
/// so the item can be replayed from the first stage with every mode flag off. The constructor
/// leaves correctValue null until init sets it to empty, and init never touches oxValue.
/// </summary>
public class VocaGameInfo
{
    private string word;
    private string mean;

    public VocaGameInfo(string word, string mean)
    {
        this.word = word;
        this.mean = mean;
        this.sequence_1_count = 0;
        this.sequence_2_count = 0;
        this.isSequence01 = true;
    }

    public void init()
    {
        sequence_1_count = 0;
        sequence_2_count = 0;
        starCount = 0;
        fStarCount = 0f;
        score = 0;
        correctValue = string.Empty;
        isSequence01 = true;
        isSequence02 = false;
        isSequence03 = false;
        is3btnSpellGame = false;// 3버튼 스펠게임 체크
        isMeanGame = false;// 뜻 만들기 게임
        isSpellGame = false;
    }

    public int sequence_1_count { get; set; }
    public int sequence_2_count { get; set; }

    public int starCount { get; set; }
    public float fStarCount { get; set; }
    public int score { get; set; }

    public string getWord() { return word; }

    public string getMean() { return mean; }

    public string correctValue { get; set; }

    public bool isSequence01 { get; set; }
    public bool isSequence02 { get; set; }
    public bool isSequence03 { get; set; }

    public string oxValue { get; set; }

    public bool isMeanGame { get; set; }

    public bool isSpellGame { get; set; }

    public bool is3btnSpellGame { get; set; }

}
