/*
 * Holds Unity UI references for seven power-ups (a Text and an Image each) and a "D" Image for six
 * of them, CheckBook excepted; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable lets Unity save and edit these references inside the component that owns this
/// object.
/// </summary>
[System.Serializable]
public class PowerUpText
{
    //text obj
    public Text textMoneyMint;
    public Text textMoneyMinute;
    public Text textCashBlast;
    public Text textMickeyHand;
    public Text textFreddySnatcher;
    public Text textGoMichael;
    public Text textCheckBook;
    //image obj
    public Image imageMoneyMint;
    public Image imageMoneyMinute;
    public Image imageCashBlast;
    public Image imageMickeyHand;
    public Image imageFreddySnatcher;
    public Image imageGoMichael;
    public Image imageCheckBook;
    //disable image
    public Image imageMoneyMintD;
    public Image imageMoneyMinuteD;
    public Image imageCashBlastD;
    public Image imageMickeyHandD;
    public Image imageFreddySnatcherD;
    public Image imageGoMichaelD;
}
