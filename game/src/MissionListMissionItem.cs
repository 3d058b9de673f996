/*
 * Fills one mission row from a dictionary. The name and goods labels are cut with an ellipsis when
 * they overflow. A chapter progress bar shows clear and total counts as sprite digits. A passed
 * mission shows its clear mark, and any other mission shows pass-mark stars instead.
 */
using System.Collections;
public class MissionListMissionItem : UnityEngine.MonoBehaviour {

    public MissionListMissionItem()
    {
    }

    private void SetDataForView(IDictionary data)
    {
        UILabel missionLabel = this.transform.FindChild("MissionName").GetComponent<UILabel>();
        missionLabel.text = data.get("mission_name", string.Empty);
        // processedText holds only the text that fits, so a shorter value means the text was cut;
        // the ellipsis is appended and lineWidth is widened by 20 to fit it.
        if (missionLabel.text.Length > missionLabel.processedText.Length) {
            missionLabel.text = missionLabel.processedText + "...";
            missionLabel.lineWidth += 20;
        }
        UILabel goodsLabel = this.transform.FindChild("GoodsName").GetComponent<UILabel>();
        goodsLabel.text = data.get("goods_name", string.Empty);
        if (goodsLabel.text.Length > goodsLabel.processedText.Length) {
            goodsLabel.text = goodsLabel.processedText + "...";
            goodsLabel.lineWidth += 20;
        }
        int current = int.Parse(data.get("complete_chap_count", "0"));
        int total = int.Parse(data.get("chap_count", "0"));
        this.SetChapterClearProgressBar(current, total);
        // A passed mission shows the clear mark and skips the stars.
        if (data.get("pass_yn", "N") == "Y") {
            this.SetMissionClear();
            return;
        }
        this.SetPassMark(int.Parse(data.get("basic_starcount", "0")));
    }

    private void SetPassMark(int baseCount)
    {
        UnityEngine.Transform transform = this.transform.FindChild("PassMark");
        transform.gameObject.SetActive(true);
        // Lights stars 1 to baseCount, so 2 lights Star1 and Star2; the remaining stars keep their
        // prefab sprite.
        for (int i = 1; i <= baseCount; i++) {
            transform.FindChild("Star" + i).GetComponent<UISprite>().spriteName = "ico_passmark_star_on";
        }
    }

    private void SetMissionClear()
    {
        this.transform.FindChild("MissionClear").gameObject.SetActive(true);
    }

    private void SetChapterClearProgressBar(int current, int total)
    {
        UnityEngine.Transform transform = this.transform.FindChild("ProgressBar");
        // The ratio is rounded to one decimal; e.g. 2 of 3 gives 0.666…, which becomes 0.7. A
        // total of 0 makes a float division by zero, giving NaN or infinity.
        transform.GetComponent<UISlider>().sliderValue = UnityEngine.Mathf.Round((float)current / (float)total * 10f) / 10f;
        UnityEngine.Transform totalCount = transform.FindChild("TotalCount");
        totalCount.GetComponent<CommonNumberToSprite>().NumberToString(total.ToString(), string.Empty);
        UnityEngine.Transform division = transform.FindChild("Division");
        UnityEngine.Transform lastDigit = totalCount.GetChild(totalCount.childCount - 1);
        // Moves the division sign left from its current x by |last digit x - half its width - 6|,
        // so it sits beside the total's digits.
        division.localPosition = new UnityEngine.Vector3(division.localPosition.x - UnityEngine.Mathf.Abs(lastDigit.localPosition.x - lastDigit.localScale.x * 0.5f - 6f), -2f, 0f);
        division.gameObject.SetActive(true);
        UnityEngine.Transform clearCount = transform.FindChild("ClearCount");
        clearCount.GetComponent<CommonNumberToSprite>().NumberToString(current.ToString(), string.Empty);
        // ClearCount is placed left of the division sign by half the width of its
        // numberToImage(Clone) digit plus 6.
        clearCount.localPosition = new UnityEngine.Vector3(division.localPosition.x - clearCount.FindChild("numberToImage(Clone)").localScale.x * 0.5f - 6f, 0f, 0f);
    }
}
