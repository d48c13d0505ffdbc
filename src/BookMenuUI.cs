/*
 * Builds the book list from DataManager's book data by cloning a hidden template row under
 * transContent. The list is rebuilt whenever the panel is enabled or the search changes. Every
 * pass first destroys the clones tracked in goList, so rows never pile up. Each row's GameObject
 * name carries the book's start plot ID, which OnClickBook parses back to open PlotUI at that
 * plot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookMenuUI : BaseUI
{
    [SerializeField]
    private Transform transContent;
    [SerializeField]
    private GameObject goItemBook;

    private void OnEnable()
    {
        ClearGoList();
        InitBookList();
    }

    private void ClearGoList()
    {
        // The template itself stays hidden, and only its clones are shown.
        goItemBook.SetActive(false);
        for (int i = 0; i < goList.Count; i++)
        {
            if (goList[i] != null && goList[i].gameObject != null)
            {
                Destroy(goList[i].gameObject);
            }
        }
        goList.Clear();
    }

    public void InitBookList()
    {
        ClearGoList();
        for (int i = 0; i < DataManager.Instance.bookList.Count; i++)
        {
            BookModel book = DataManager.Instance.bookList[i];
            if (book != null)
            {
                GameObject item = Instantiate(goItemBook, transContent);
                InitBookItem(item, book);
            }
        }
    }

    private void InitBookItem(GameObject _item, BookModel _model)
    {
        // A book that needs unlocking stays out of the list until PlayerPrefs holds a nonzero flag
        // for Book plus its ID. Its clone is destroyed before it would be added to goList.
        if (_model.needLock && PlayerPrefs.GetInt(PlayerConfig.Book + _model.ID) == 0)
        {
            Destroy(_item);
            return;
        }
        _item.SetActive(true);
        _item.transform.Find("txtTitle").GetComponent<Text>().text = _model.name;
        // Comma-separated labels display with spaces, e.g. "a,b" becomes "a b".
        _item.transform.Find("txtType").GetComponent<Text>().text = _model.label.Replace(',', ' ');
        _item.transform.Find("txtAuthor").GetComponent<Text>().text = "记忆所有者：" + _model.author;
        _item.name = _model.startPlotID.ToString();
        goList.Add(_item);
    }

    public void OnClickBook(GameObject _go)
    {
        MusicManager.Instance.PlaySound(MusicConfig.Click);
        UIManager.Instance.OpenUI<PlotUI>(UIConfig.PlotUI, UIShowAnimation.None).StartPlot(int.Parse(_go.name));
    }

    public void OnClickClose()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Exit);
        Hide(UIHideAnimation.None, false);
    }

    public void OnFiltrateWhitBookName(InputField _input)
    {
        ClearGoList();
        // An empty search restores the full list. Otherwise rows are made only for books whose
        // name contains the input text.
        if (string.IsNullOrEmpty(_input.text))
        {
            InitBookList();
            return;
        }
        for (int i = 0; i < DataManager.Instance.bookList.Count; i++)
        {
            BookModel book = DataManager.Instance.bookList[i];
            if (book != null && book.name.IndexOf(_input.text) >= 0)
            {
                GameObject item = Instantiate(goItemBook, transContent);
                InitBookItem(item, book);
            }
        }
    }

    private List<GameObject> goList = new List<GameObject>();
}
