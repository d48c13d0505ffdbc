/*
 * Shows an achievement popup. The first time a given achievement ID is shown, it records that in
 * PlayerPrefs and adds one to the trophy counter for its material. Init fills the texts and
 * sprite, shows the panel and starts IEHide, which hides it after four seconds. The close button
 * can hide it sooner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : BaseUI
{
    public Text txtName;
    public Text txtDescription;
    public Text txtBookName;
    public Image imgMaterial;

    public void Init(AchievementModel _info)
    {
        // GetInt yields 0 for an unset key, so only the first display of an ID records it and
        // counts a trophy. Material values other than 1, 2 or 3 count none.
        if (PlayerPrefs.GetInt(PlayerConfig.Achievement + _info.ID) == 0)
        {
            PlayerPrefs.SetInt(PlayerConfig.Achievement + _info.ID, 1);
            if (_info.material == 1)
            {
                PlayerPrefs.SetInt(PlayerConfig.CopperTrophyCount, PlayerPrefs.GetInt(PlayerConfig.CopperTrophyCount) + 1);
            }
            if (_info.material == 2)
            {
                PlayerPrefs.SetInt(PlayerConfig.SilverTrophyCount, PlayerPrefs.GetInt(PlayerConfig.SilverTrophyCount) + 1);
            }
            if (_info.material == 3)
            {
                PlayerPrefs.SetInt(PlayerConfig.GoldTrophyCount, PlayerPrefs.GetInt(PlayerConfig.GoldTrophyCount) + 1);
            }
        }
        txtName.text = _info.name;
        txtDescription.text = _info.description;
        txtBookName.text = DataManager.Instance.GetBookData(_info.bookID).name;
        // The sprite path follows the material, e.g. material 2 loads Image/trophy02.
        imgMaterial.sprite = Resources.Load<Sprite>("Image/trophy0" + _info.material);
        Show(UIShowAnimation.None);
        StartCoroutine(IEHide());
    }

    public void OnClickCloseUI()
    {
        MusicManager.Instance.PlaySound(MusicConfig.Exit);
        Hide(UIHideAnimation.None, false);
    }

    private IEnumerator IEHide()
    {
        yield return new WaitForSeconds(4f);
        if (!IsVisible)
        {
            yield return null;
        }
        Hide(UIHideAnimation.None, false);
    }
}
