/*
 * Fills one leaderboard row with a name, score and rank text, then loads the player's profile
 * picture into a RawImage in the background. FillElement stores the id and image URL and starts
 * downloadProfilepic. Showing the loaded picture and the rank background are separate calls, and
 * OnDisable undoes both.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class RankElement : MonoBehaviour
{
    public Text Personname;
    public Text score;
    public Text rankTxt;
    public GameObject facebookImage;
    public GameObject rank_bg;
    public GameObject default_image;
    public Image scoreTxtBorder_image;
    public Texture defaultTexture;
    string id;
    string imageUrl;
    bool useDefaultTexture;

    public void FillElement(string idNR, string _nameStr, string scoreTxt, string _rankTxt, string _imageUrl = "")
    {
        this.id = idNR;
        Personname.text = _nameStr;
        score.text = scoreTxt;
        rankTxt.text = _rankTxt;

        imageUrl = _imageUrl;

        StartCoroutine(downloadProfilepic());
    }

    public void EnableProfilePicture()
    {
        default_image.SetActive(false);
        facebookImage.SetActive(true);
    }

    public void EnableRankBackground()
    {
        rank_bg.SetActive(true);
        scoreTxtBorder_image.enabled = true;
    }

    IEnumerator downloadProfilepic()
    {
        //custom Profile picture for Cardboard version
        if (Config.Platform == Config.PLATFORM.CARDBOARD)
        {
            // On Cardboard the passed image URL is ignored and replaced by the Facebook profile
            // picture address built from the stored id.
            imageUrl = "https://graph.facebook.com/" + id + "/picture?type=large";
        }

        if (!String.IsNullOrEmpty(imageUrl))
        {
            WWW www = new WWW(imageUrl);
            yield return www;
            // The 1x1 texture is only a placeholder; LoadImageIntoTexture resizes it to the
            // downloaded image.
            Texture2D texture = new Texture2D(1, 1);
            www.LoadImageIntoTexture(texture);
            facebookImage.GetComponent<RawImage>().texture = texture;
            www.Dispose();
        }

    }

    void OnDisable()
    {
        default_image.SetActive(true);
        rank_bg.SetActive(false);
        facebookImage.SetActive(false);
        scoreTxtBorder_image.enabled = false;
    }
}
