/*
 * Animates a rank counter after a race. Start reads the old and new rank from the last result
 * packet, picks the badge texture and starts ShowInSeconds. That coroutine moves the shown number
 * one step toward the new rank per wait, while Update copies it into the text every frame. When
 * the number arrives, or the player ends unranked, ShowText grows the badge and shakes two cameras
 * once, and RemoveThis destroys the parent object 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class RankNum : MonoBehaviour {
    public SpriteText numText;
    public Transform start;
    public Transform end;
    public AutoSprite text;
	public int textSize;

    public float times = 5.0f;
    public int startNum = 2000;
    public int endNum = 1;
    public int nowNum = 2000;
    private bool isShake = false;

    public Texture2D in100;
    public Texture2D norank;
    public Texture2D rankdown;
    public Texture2D rankup;

    void Start()
    {
        startNum = RushPacketFactory.Inst.getSpeedChampionGameResultPacket.oldrank;
        endNum = RushPacketFactory.Inst.getSpeedChampionGameResultPacket.newrank;

        // 32767 means no rank and is mapped to 0, which every later check reads as unranked.
        if (endNum == 32767)
        {
            endNum = 0;
        }

        // An unchanged rank destroys the parent, but Unity applies Destroy at the end of the
        // frame, so the rest of Start still runs.
        if (startNum == endNum)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }

        if (endNum == 0)
        {
            GameObject.Find("comp_ranknum(Clone)/RankNum").gameObject.SetActive(false);
            GameObject.Find("comp_ranknum(Clone)/NoRank").gameObject.SetActive(true);
            text.renderer.material.SetTexture("_MainTex", norank);
        }
        else if (startNum > endNum)
        {
            GameObject.Find("comp_ranknum(Clone)/NoRank").gameObject.SetActive(false);
            text.renderer.material.SetTexture("_MainTex", rankup);
        }
        else if (endNum > startNum)
        {
            GameObject.Find("comp_ranknum(Clone)/NoRank").gameObject.SetActive(false);
            text.renderer.material.SetTexture("_MainTex", rankdown);
        }

        // Entering the top 100 from outside it replaces the rank-up texture; a lower number is a
        // better rank.
        if (endNum <= 100 && startNum > 100 && endNum != 0)
        {
            text.renderer.material.SetTexture("_MainTex", in100);
        }

        StartCoroutine("ShowInSeconds");
    }

    IEnumerator ShowInSeconds()
    {
        while (true)
        {
            if (endNum == 0)
            {
                StartCoroutine("ShowText");
            }
            else
            {
                if (startNum != endNum)
                {
                    if (startNum > endNum)
                    {
                        // The wait is 0.5 divided by the current gap, so a gap of 1999 waits about
                        // 0.00025 s and a gap of 1 waits 0.5 s.
                        times = (1.0f / (startNum - endNum)) * 0.5f;
                    }
                    else
                    {
                        times = (1.0f / (endNum - startNum)) * 0.5f;
                    }
                }
                else
                {
                    StartCoroutine("ShowText");
                }

                Debug.Log(times);
                Debug.Log(startNum);
            }
            yield return new WaitForSeconds(times);

            if (startNum != endNum && endNum != 0)
            {
                if (startNum > endNum)
                {
                    // Steps are 70 to 99 while the gap exceeds 1000 and 7 to 9 while it exceeds
                    // 100, since integer Random.Range excludes its upper bound; after that the
                    // step is 1, so the number never jumps past the target.
                    if (startNum - endNum > 1000)
                        startNum = startNum - Random.Range(70, 100);
                    else if (startNum - endNum > 100)
                        startNum = startNum - Random.Range(7, 10);
                    else
                        startNum = startNum - 1;
                }
                else
                {
                    if (endNum - startNum > 1000)
                        startNum = startNum + Random.Range(70, 100);
                    else if (endNum - startNum > 100)
                        startNum = startNum + Random.Range(7, 10);
                    else
                        startNum = startNum + 1;
                }
            }
        }
    }

    /// <summary>
    /// Widens the badge by 4 and raises its height by 1 every 0.05 s until its width reaches 20.
    /// isShake makes the shake and the removal happen once, and Camera.allCameras must hold at
    /// least five cameras for indexes 2 and 4.
    /// </summary>
    IEnumerator ShowText()
    {
        while (true)
        {
            if (text.width < 20)
            {
                text.width = text.width + 4;
                text.height = text.height + 1;
                text.SetSize(text.width, text.height);
            }
            else
            {
                if (!isShake)
                {
                    isShake = true;
                    iTween.ShakePosition(Camera.allCameras[4].gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);
                    iTween.ShakePosition(Camera.allCameras[2].gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);
                    StartCoroutine("RemoveThis");
                }
            }

            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator RemoveThis()
    {
        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject.transform.parent.gameObject);
    }

	void Update ()
    {
        numText.Text = startNum.ToString();
	}
}
