/*
 * Shows a floating "+score" popup with an optional combo label, and recycles the popups instead of
 * destroying them. showAffie takes a popup from createAffie, which dequeues a parked one or
 * instantiates the prefab and adds the nested Affie component. It passes affiePutinCemetery as the
 * finish callback. Affie slides the popup upward and fades it in Update, then calls the callback.
 * The callback deactivates the popup and queues it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_AffieManage : SingleClass<OS_AffieManage>
{
    GameObject _affiePrefab;
    GameObject affiePrefab
    {
        get
        {
            if (_affiePrefab == null)
            {
                // Loaded once on first access and cached for every later instantiation.
                _affiePrefab = Resources.Load<GameObject>("Affiche/OS_Affiche");
            }
            return _affiePrefab;
        }
    }

    /// <summary>
    /// Inactive popups waiting for reuse, in first-in first-out order.
    /// </summary>
    Queue<Affie> _affieCemetery;
    Queue<Affie> affieCemetery
    {
        get
        {
            if (_affieCemetery == null)
            {
                _affieCemetery = new Queue<Affie>();
            }
            return _affieCemetery;
        }
    }
    public void showAffie(int score, int num)
    {
        createAffie().show(score, num, affiePutinCemetery);
    }

    Affie createAffie()
    {
        Affie affie = null;

        if (affieCemetery.Count > 0)
        {
            affie = affieCemetery.Dequeue();
        }
        else
        {
            GameObject go = Instantiate(affiePrefab);
            affie = go.AddComponent<Affie>();
            // worldPositionStays is false, so the popup keeps its prefab-local layout under the
            // manager's transform.
            affie.transform.SetParent(transform, false);
        }

        // Reused popups come back inactive from affiePutinCemetery, so they must be re-enabled
        // here.
        affie.gameObject.SetActive(true);
        return affie;
    }

    void affiePutinCemetery(Affie affie)
    {
        affie.gameObject.SetActive(false);
        affieCemetery.Enqueue(affie);
    }

    class Affie : MonoBehaviour
    {
        RectTransform rectTm;
        Animation anima;
        UnityEngine.UI.Text scoreText, consecutive;
        I2.Loc.Localize localize;
        Vector2 targetPos;
        float distance;
        bool isMove;
        System.Action<Affie> affieCallBack;
        float endTime;

        public void show(int score, int num, System.Action<Affie> affieCallBack)
        {
            // Child lookups and the callback are cached on the first call only; later calls keep
            // the callback from that first call.
            if (rectTm == null)
            {
                rectTm = transform as RectTransform;
                anima = transform.GetComponent<Animation>();
                scoreText = transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
                consecutive = transform.GetChild(1).GetComponent<UnityEngine.UI.Text>();
                localize = transform.GetChild(1).GetComponent<I2.Loc.Localize>();
                this.affieCallBack = affieCallBack;
            }

            scoreText.text = "+" + score;
            // A streak below 2 hides the combo label entirely; 2 to 4 plays the first animation
            // with the "Great" term, and 5 or more plays the second with "Perfect".
            consecutive.gameObject.SetActive(num >= 2);
            if (num >= 2 && num <= 4)
            {
                anima.Play("OS_Affiche_1");
                localize.SetTerm("Battle_Great");
            }
            else if (num > 4)
            {
                anima.Play("OS_Affiche_2");
                localize.SetTerm("Battle_Perfect");
            }

            rectTm.anchoredPosition = new Vector2(0, 220);
            targetPos = new Vector2(0, 350);
            // From (0,220) to (0,350) the distance is 130, which the Update speed covers in half a
            // second.
            distance = Vector2.Distance(rectTm.anchoredPosition, targetPos);
            // One real second is a fallback: if the scaled-time movement never arrives (for
            // example with a time scale of zero), the popup is still released.
            endTime = Time.realtimeSinceStartup + 1;
            isMove = true;
        }

        void Update()
        {
            if (isMove)
            {
                if (rectTm.anchoredPosition.Equals(targetPos))
                {
                    if (affieCallBack != null)
                    {
                        affieCallBack(this);
                    }
                    isMove = false;
                }
                else
                {
                    rectTm.anchoredPosition = Vector2.MoveTowards(rectTm.anchoredPosition, targetPos, (distance / 0.5f) * Time.deltaTime);
                    // Alpha is the remaining fraction of the path, floored at 0.6, so the text
                    // fades from 1 to 0.6 over the first 52 units and then holds.
                    float alpha = Vector2.Distance(rectTm.anchoredPosition, targetPos) / distance;
                    alpha = Mathf.Max(alpha, 0.6f);
                    scoreText.color = new Color(scoreText.color.r, scoreText.color.g, scoreText.color.b, alpha);
                    consecutive.color = new Color(consecutive.color.r, consecutive.color.g, consecutive.color.b, alpha);
                }
                // isMove is checked again so the callback cannot fire twice in the frame the
                // target is reached.
                if (isMove && endTime < Time.realtimeSinceStartup)
                {
                    if (affieCallBack != null)
                    {
                        affieCallBack(this);
                    }
                    isMove = false;
                }
            }
        }
    }

}
