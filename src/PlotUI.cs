using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reading screen. The choices are rebuilt from clones of goItemChoice for every plot with two or
/// more branches.
/// </summary>
public class PlotUI : BaseUI
{
    public Text txtNarrator;
    public Text txtContent;
    [SerializeField]
    private Transform transChoice;
    [SerializeField]
    private GameObject goItemChoice;

    private PlotModel plot;
    private List<GameObject> goList = new List<GameObject>();

    public void StartPlot(int _id)
    {
        plot = DataManager.Instance.GetPlotByID(_id);
        NarratorModel narrator = DataManager.Instance.GetNarratorData(plot.narrator);
        txtNarrator.text = narrator.name;
        txtContent.text = plot.content;
        txtContent.alignment = narrator.textAnchor;
        ClearGoList();
        if (plot.branch != null && plot.branch.Length >= 2)
        {
            for (int i = 0; i < plot.branch.Length; i++)
            {
                // As in BookMenuUI, the clone's name stores the plot ID that OnClickChoice parses.
                GameObject item = Instantiate(goItemChoice, transChoice);
                item.name = plot.branch[i].ToString();
                item.transform.Find("txtChoice").GetComponent<Text>().text = DataManager.Instance.GetPlotByID(plot.branch[i]).content;
                item.SetActive(true);
                goList.Add(item);
            }
        }
        if (DataManager.Instance.achievementHash.Contains(_id))
        {
            MusicManager.Instance.PlaySound(MusicConfig.Achievement);
            UIManager.Instance.OpenUI<AchievementUI>(UIConfig.AchievementUI, UIShowAnimation.None).Init(DataManager.Instance.GetAchievementByPlotID(_id));
        }
    }

    private void ClearGoList()
    {
        goItemChoice.SetActive(false);
        for (int i = 0; i < goList.Count; i++)
        {
            Destroy(goList[i]);
        }
        goList.Clear();
    }

    public void OnClickChoice(GameObject _go)
    {
        MusicManager.Instance.PlaySound(MusicConfig.Click);
        StartPlot(int.Parse(_go.name));
    }

    /// <summary>
    /// Goes on to the only branch. A plot with no branch ends the book: the books it unlocks are
    /// saved, and EndUI opens. A plot with choices waits for one.
    /// </summary>
    public void OnClickContinue()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Click);
        if (plot.branch == null)
        {
            BookModel book = DataManager.Instance.GetBookDataByPlotID(plot.ID);
            if (book.unLockBookID != null)
            {
                foreach (int id in book.unLockBookID)
                {
                    PlayerPrefs.SetInt(PlayerConfig.Book + id, 1);
                }
            }
            Hide(UIHideAnimation.None, false);
            UIManager.Instance.OpenUI(UIConfig.EndUI, UIShowAnimation.None);
        }
        else if (plot.branch.Length == 1)
        {
            StartPlot(plot.branch[0]);
        }
    }

    public void OnClickCloseUI()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Exit);
        Hide(UIHideAnimation.None, false);
    }
}
