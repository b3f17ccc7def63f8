/*
 * Fills one row of an online leaderboard from a player record and can animate the rank shown on
 * it. setValue stores the record and writes its rank, name, coins, flag, background and rank
 * marker. animateRank then counts the displayed number up or down to that stored rank, so setValue
 * must run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineTopPlayerItemController : MonoBehaviour
{

    public Transform[]rankIndexs;
    public Text number;
    public Text playerName;
    public Text score;
    public Image flag;
    public Image background;
	public Sprite[] backgroundSprite;
	public int maxNameSize;
	RectTransform _rectTransform;
	public RectTransform rectTransform{get{
			if(_rectTransform==null){
				_rectTransform=GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
    [System.NonSerialized]
    public FOnTopPlayer.PlayerInformation info;

    void Start()
    {

    }
	public void setValue(FOnTopPlayer.PlayerInformation info,int index){
		this.info = info;
		number.text = (info.rank+1).ToString();
		// Names longer than maxNameSize are cut and given "..." on the end. For example, with
		// maxNameSize 5, "Alexander" becomes "Alexa...".
		playerName.text = maxNameSize>=info.name.Length?info.name:info.name.Substring(0,Mathf.Min(maxNameSize,info.name.Length))+"...";
		score.text = info.coin.ToString();
		flag.sprite = CountryList.getCountryByCode(info.countryCode).getFlag();
		// Backgrounds cycle through the sprites by index, so with 2 sprites the rows alternate.
		background.sprite = backgroundSprite[index%backgroundSprite.Length];
		foreach(Transform marker in rankIndexs){
			marker.gameObject.SetActive(false);
		}
		// Exactly one marker is shown. Indexes past the last marker reuse the final one, so index
		// 7 with 4 markers shows marker 3.
		rankIndexs[Mathf.Min(index,rankIndexs.Length-1)].gameObject.SetActive(true);
	}
	/// <summary>
	/// Shows rankFrom straight away, then after the delay tweens the number to the stored rank
	/// without regard to time scale. Ranks are zero-based, so 1 is added for display.
	/// </summary>
	public void animateRank(int rankFrom,float duration,float delay){
		number.text = ""+(rankFrom+1);
		StartCoroutine(UniGOFunc.delayCoroutine(()=>{
			TweenAction action = TweenAction.addTweenAction(gameObject,(float value)=>{
				number.text = ""+Mathf.RoundToInt(value);
			},new Vector2(rankFrom+1,this.info.rank+1),duration,null).ignoreTimeScale(true);
			action.clampDeltaTime = 0.03f;
		},delay));
	}

}
