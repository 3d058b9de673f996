/// <summary>
/// The study a used item applies to (ItemManager.UseItem); All when the item is not tied to one.
/// </summary>
public enum StudyType
{
	All,
	Listening,
	ListenNSpeaking,
	SentenceMaking,
	Vocabulary
}
