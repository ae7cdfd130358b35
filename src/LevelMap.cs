/*
 * Builds the level-select map from the scroll content's children, where child i-1 stands for level
 * i. Each level is marked as played, current or locked against the saved current level. Clicking a
 * played or current level stores it as the fighting level, collapses the map and asks the menu to
 * start it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FenriNex;

public class LevelMap : MonoBehaviour
{
    [SerializeField] private RectTransform scrollContentTrans;
    private int CurrentLevel;

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Counts in step with i, so levelId always equals i here.
        var levelId = 0;
        CurrentLevel = SettingUtility.GetLevelCurrent();
        for (int i = 1; i <= scrollContentTrans.childCount; i++)
        {
            levelId +=1;
            scrollContentTrans.GetChild(i - 1).Find("Text").GetComponent<Text>().text = i.ToString();
            // Listeners are cleared first so calling RefreshUI again does not stack duplicate
            // handlers.
            scrollContentTrans.GetChild(i - 1).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
            if (i < CurrentLevel)
            {
                scrollContentTrans.GetChild(i - 1).GetChild(1).gameObject.SetActive(true);
                // The lambda captures this per-iteration copy; capturing levelId directly would
                // give every button its value after the loop. Example: with current level 3 and
                // five children, levels 1–2 are clickable, 3 is highlighted with the player
                // marker, and 4–5 are dimmed and locked.
                int clickLevel = levelId;
                scrollContentTrans.GetChild(i - 1).GetChild(1).GetComponent<Button>().onClick.AddListener(
                    () => { EnterFightLevel(clickLevel); });
            }
            else if (levelId == CurrentLevel)
            {
                scrollContentTrans.GetChild(i - 1).GetChild(1).gameObject.SetActive(true);
                scrollContentTrans.GetChild(i - 1).GetChild(3).gameObject.SetActive(true);
                scrollContentTrans.GetChild(i - 1).GetChild(0).GetComponent<Image>().color =
                    new Color(0, 0, 0, 0.5f);
                scrollContentTrans.GetChild(i - 1).Find("player").gameObject.SetActive(true);
                int clickLevel = levelId;
                scrollContentTrans.GetChild(i - 1).GetChild(1).GetComponent<Button>().onClick.AddListener(
                    () => { EnterFightLevel(clickLevel); });
            }
            else
            {
                scrollContentTrans.GetChild(i - 1).GetChild(2).gameObject.SetActive(true);
                scrollContentTrans.GetChild(i - 1).GetChild(0).GetComponent<Image>().color =
                    new Color(0, 0, 0, 0.5f);
            }
        }
    }

    public void EnterFightLevel(int lvId)
    {
        SettingUtility.SetLevelFighting(lvId);
        transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
        MenuForm.Instance.EnterGame(lvId);
    }

    public void Close()
    {
        transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
    }
}
