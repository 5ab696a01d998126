/*
 * Shows pooled score popups. showAffie reuses a hidden popup from a queue or instantiates the
 * prefab loaded from Resources and parents it under this object, then the popup displays "+score"
 * and, for a run of two or more, a localized rating label. Each popup hides itself after two
 * seconds through a callback that moves it from the live list back to the queue. A PlayDie event
 * sends every live popup back at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OS_AffieManage : SingleClass<OS_AffieManage>
{
    private GameObject _affiePrefab;

    private GameObject affiePrefab
    {
        get
        {
            if (_affiePrefab == null)
            {
                _affiePrefab = Resources.Load<GameObject>("Affiche/OS_Affiche");
            }
            return _affiePrefab;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayDie, clearAffie);
    }

    private class Affie : MonoBehaviour
    {
        private Text scoreText;
        private Text consecutive;
        private Localize localize;

        /// <summary>
        /// Child references and the callback are cached only on the first call, so later calls keep
        /// the first callback. Example: num 3 gives "Battle_Great" in green at size 60, num 5 gives
        /// "Battle_Perfect" in yellow at size 70, and num 1 hides the label.
        /// </summary>
        public void show(int score, int num, Action<Affie> affieCallBack)
        {
            if (scoreText == null)
            {
                scoreText = transform.GetChild(0).GetComponent<Text>();
                consecutive = transform.GetChild(1).GetComponent<Text>();
                localize = transform.GetChild(1).GetComponent<Localize>();
                this.affieCallBack = affieCallBack;
            }
            scoreText.text = "+" + score;
            consecutive.gameObject.SetActive(num >= 2);
            if (num >= 2 && num <= 4)
            {
                localize.SetTerm("Battle_Great", null);
                consecutive.fontSize = 60;
                consecutive.color = Color.green;
            }
                
            else if (num > 4)
            {
                localize.SetTerm("Battle_Perfect", null);
                consecutive.fontSize = 70;
                consecutive.color = Color.yellow;
            }

            // A new two-second close timer starts on every show; deactivating the object through
            // clearAffie stops any pending timer.
            StartCoroutine(delayedClose());
        }

        private Action<Affie> affieCallBack;
        IEnumerator delayedClose()
        {
            yield return new WaitForSeconds(2f);
            if(affieCallBack != null)
                affieCallBack(this);
        }
    }

    private Queue<Affie> _affieCemetery;
    private Queue<Affie> affieCemetery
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
    private List<Affie> _affieSurvival = new List<Affie>();

    public void showAffie(int score, int num)
    {
        Affie affie = createAffie();
        affie.show(score, num, affiePutinCemetery);
    }

    /// <summary>
    /// 创建对象
    /// </summary>
    /// <returns></returns>
    private Affie createAffie()
    {
        Affie affie = null;
        if (affieCemetery.Count > 0)
            affie = affieCemetery.Dequeue();
        else
        {

            GameObject obj = GameObject.Instantiate(affiePrefab);
            affie = obj.AddComponent<Affie>();
            affie.transform.SetParent(transform, false);
        }
        affie.gameObject.SetActive(true);
        // Live popups are tracked so that clearAffie can recycle the ones whose timer has not
        // fired.
        _affieSurvival.Add(affie);

        return affie;
    }

    /// <summary>
    /// Unity stops a popup's close coroutine when its object is deactivated, so each recycled popup
    /// is queued exactly once here.
    /// </summary>
    private void clearAffie(object obj)
    {
        for (int i = 0; i < _affieSurvival.Count; i++)
        {
            Affie affie = _affieSurvival[i];
            affie.gameObject.SetActive(false);
            affieCemetery.Enqueue(affie);
        }
        _affieSurvival.Clear();
    }

    private void affiePutinCemetery(Affie affie)
    {
        affie.gameObject.SetActive(false);
        // Removing it from the live list keeps a later clearAffie from queuing the same popup a
        // second time.
        _affieSurvival.Remove(affie);
        affieCemetery.Enqueue(affie);
    }
}
