/// <summary>
/// TimeGaugeLength returns (n·0.8n + 4) / 3 × the goods-level factor and stores the wrong-answer
/// time that worngAnswer returns.
/// </summary>
public class SM_Life_Time
{
	private static float timeGaugeLength;
	private static float wrongTime;

	public static float TimeGaugeLength(int wordsAmount, char goodsLevel)
	{
		float gLevel = Rule.GoodsLevel(goodsLevel);

		wrongTime = (wordsAmount * (wordsAmount * .8f) + 4) / wordsAmount *.8f* 1.3f;
		
		return (wordsAmount * (wordsAmount * .8f) + 4) / 3f * gLevel;
	}

	public static float worngAnswer ()
	{
		return wrongTime;
	}
}
