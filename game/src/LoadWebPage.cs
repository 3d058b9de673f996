/// <summary>
/// Opens a fixed share page in the system browser when the object gets an OnClick message, picking
/// the page by matching targetName.
/// </summary>
public class LoadWebPage : UnityEngine.MonoBehaviour {
  /// <summary>
  /// Must be set before a click, because a null value makes Equals throw. The match is exact and
  /// case-sensitive, so any other value opens nothing.
  /// </summary>
  public string targetName;
  
  void OnClick(){
    if(targetName.Equals("Facebook")){
      UnityEngine.Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fnews.donga.com%2F3%2Fall%2F20130829%2F57305478%2F1");
    } else if (targetName.Equals("Twitter")) {
      UnityEngine.Application.OpenURL("https://twitter.com/intent/tweet?original_referer=http%3A%2F%2Fwww.christiantoday.co.kr%2Fview.htm%3Fid%3D266440&related=ChtodayNews&text=%EB%B0%B1%EC%84%9D%EB%8C%80%2C%20%EC%84%B1%EA%B2%B0%EB%8C%80%2C%20%EC%84%B1%EA%B3%B5%ED%9A%8C%EB%8C%80%E2%80%A6%20%EC%9E%AC%EC%A0%95%EC%A7%80%EC%9B%90%20%EC%A0%9C%ED%95%9C%EB%8C%80%ED%95%99%EC%97%90%20%3A%3A%20%EC%A2%85%EA%B5%90%EC%8B%A0%EB%AC%B8%201%EC%9C%84%20%ED%81%AC%EB%A6%AC%EC%8A%A4%EC%B2%9C%ED%88%AC%EB%8D%B0%EC%9D%B4%20Christian%20Today&tw_p=tweetbutton&url=http%3A%2F%2Fwww.christiantoday.co.kr%2Fview.htm%3Fid%3D266440&via=ChtodayNews");
    }
  }
}
