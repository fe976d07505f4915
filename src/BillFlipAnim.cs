/*
 * Animates a bill by stepping back and forth through a sprite sequence, picking mega, gold or
 * normal sprites and text color from the bill's flags and the active power-up. OnEnable starts on
 * a random frame, and Update advances one frame per flipInterval while the game is in Play,
 * reversing direction at either end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class BillFlipAnim : MonoBehaviour
{

    public Sprite[] animSprites;
    public Sprite[] animGoldSprites;
    public Sprite[] megaBillSprites;
    public Image img;
    public Text textValue;
    public float flipInterval;
    public Color megaColor;
    public Color defaultColor;
    public Color goldenColor;
    public int currentIndex;
    float currTime;
    int totalSprites;
    int direction;
    public DollarBill bill;

    // Use this for initialization
    void Start()
    {
        direction = 1;
        totalSprites = animSprites.Length;
    }

    void OnEnable()
    {
        currTime = 0.0f;
        // Integer Random.Range excludes the upper bound, so the start frame is from 0 to length
        // minus one; megaBillSprites and animGoldSprites are indexed with the same value, so they
        // need at least as many entries as animSprites.
        currentIndex = UnityEngine.Random.Range(0, animSprites.Length);
        if (bill.IsMegaBill)
        {
            img.sprite = megaBillSprites[currentIndex];
            textValue.color = megaColor;
        }
        else
        {
            if (GameManager.currPowerUpType == PowerUpType.GoMichael || bill.IsGoldenBill)
            {
                img.sprite = animGoldSprites[currentIndex];
                textValue.color = goldenColor;
            }
            else
            {
                img.sprite = animSprites[currentIndex];
                textValue.color = defaultColor;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameState == GameState.Play)
        {
            currTime += Time.deltaTime;
            if (currTime >= flipInterval)
            {
                currTime = 0.0f;
                currentIndex += direction;
            }

            // The value text appears only on frames above 5 and is hidden with zero scale on all
            // others.
            if (currentIndex > 5)
                textValue.transform.localScale = new Vector3(1, 1, 1);
            else
                textValue.transform.localScale = Vector3.zero;

            // Bounce: with 8 sprites the index climbs to 7, direction flips to -1, it descends to
            // 0, then flips back to 1.
            if (currentIndex >= totalSprites - 1)
                direction = -1;

            if (currentIndex <= 0)
                direction = 1;

            if (bill.IsMegaBill)
            {
                img.sprite = megaBillSprites[currentIndex];
                textValue.color = megaColor;
            }
            else
            {
                if (GameManager.currPowerUpType == PowerUpType.GoMichael || bill.IsGoldenBill)
                {
                    img.sprite = animGoldSprites[currentIndex];
                    textValue.color = goldenColor;
                }
                else
                {
                    img.sprite = animSprites[currentIndex];
                    textValue.color = defaultColor;
                }
            }
        }

    }
}
