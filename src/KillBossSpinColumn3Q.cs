/*
 * Runs the boss bonus slot animation. KillBossSpinInit3Q turns the bonus data into one "a*b*c"
 * sprite string per spin. KillBossUpdateSpinId3Q moves spinId forward and counts down the spins,
 * and KillBossSpinColumn3Q spins a column for a set time before landing it on its entry.
 * KillBossSubBossHP3Q greys out the lost hearts, and KillBossUpdateResult3Q writes the total win.
 * KillBossSpinInit3Q sets spinId to -1, so KillBossUpdateSpinId3Q has to run before the first
 * column spin.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;

[ActionCategory("KillBoss3Q_Actions")]
public class KillBossSpinColumn3Q : KillBossActionBase
{
    [RequiredField]
    public FsmFloat time = 2.5f;
    
    [RequiredField] public FsmEvent stopEvent;
    #region Slot
    protected UISprite[] spriteIcons;
    private string[] spriteIconNames = { "1", "2", "3", "4" };
    #endregion

    protected int colId;



    private Transform[] trans;
    private float timer;
    private float fbottomLimit = -159f;
    public FsmInt ColId;

    public override void Awake()
    {
        base.Awake();
        // This turns on fixed update handling for the owning FSM.
        Fsm.HandleFixedUpdate = true;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        timer = 0f;

        trans = new Transform[2];
        spriteIcons = new UISprite[2];

        for (int i = 0; i <= 1; i++)
        {
            // The owner needs children named "icon1" and "icon2". Each one's UISprite is cached
            // for the spin.
            trans[i] = Owner.transform.FindChild("icon" + (i + 1));
            spriteIcons[i] = trans[i].GetComponent<UISprite>();
        }

    }


    public override void OnUpdate()
    {
        timer += Time.deltaTime;

        for (int i = 0; i <= 1; i++)
        {
            // An icon that has scrolled to y -159 or lower gets a random sprite from "1" to "4".
            // Random.Range with ints leaves out the upper bound 4.
            if (trans[i].localPosition.y <= fbottomLimit)
            {
                spriteIcons[i].spriteName = spriteIconNames[Random.Range(0, 4)];
            }
        }

        if (timer >= time.Value)
        {
            // spriteSlots[spinId] splits into three names, so ColId.Value has to be 0, 1 or 2.
            // Only the first icon shows the final symbol.
            var slots = spriteSlots[spinId].Split('*');
            spriteIcons[0].spriteName = slots[ColId.Value];
            Finish();

            if (stopEvent != null)
            {
                Fsm.Event(stopEvent);
            }
        }
    }





}


/// <summary>
/// Initialize the data for spin effect
/// </summary>
[ActionCategory("KillBoss3Q_Actions")]
public class KillBossSpinInit3Q : KillBossActionBase
{
    public FsmGameObject[] hearts;

    public override void OnEnter()
    {
        base.OnEnter();

        // spinId starts at -1 so that the first KillBossUpdateSpinId3Q call moves it to 0, the
        // first slot entry.
        spinId      = -1;
        dataIdx = 0;
        remainingTimes = 10;
        liveObjs = new List<GameObject>();
        foreach (var heart in hearts) liveObjs.Add(heart.Value);
        // Boss HP starts as the number of heart objects, with one HP per heart.
        currentHp = liveObjs.Count;
        totalWinChip = 0;
        spriteSlots = new List<string>(); // Storing data for effect spin


        // Scan all data of bonusgame for every spin
        for (int i = 0; i < gameState.spinResult.bonusGameInfo.data.Count; i++)
        {
            var  idx  = gameState.spinResult.bonusGameInfo.data[i];        // storing the value after pik the pig
            var result = int.Parse(idx.ToString()); // conver value to int of above var


            switch (result)
            {
                case 1: // PLUS
                    spriteSlots.Add("1" + '*' + "1" + '*' + "1");
                    break;

                case 4: // RAND SPRITE
                    var first = Random.Range(1, 5);
                    var second = Random.Range(1, 5);
                    var third = Random.Range(1, 5);

                    // The three values are rolled again only while all three are equal. This keeps
                    // a code of 4 from ever showing three of a kind, and it accepts pairs such as
                    // 2,2,3.
                    while (first == second && first == third && second == third)
                    {
                        first = Random.Range(1, 5);
                        second = Random.Range(1, 5);
                        third = Random.Range(1, 5);
                    }

                    // '*' is turned into a string first, because int + char would add the
                    // character code to the int instead of joining text.
                    spriteSlots.Add(first + '*'.ToString() + second + '*'+ third);
                    break;

                case 2: // EARN MONEY


                    // Moving i forward here consumes the coin element, so each code 2 makes just
                    // one slot entry. Example: data 1,4,2,15 gives three entries, "1*1*1", a
                    // random one and "3*3*3", which lines up with KillBossShowResult3Q moving
                    // dataIdx forward by 2.
                    i += 1; // Skip the first value after value three (Ex: 4 4 4 2 15) => Skip the value HEN NUOC to get value 15

                    var coin = gameState.spinResult.bonusGameInfo.data[i]; // Get the value after pick the pig

                    switch (int.Parse(coin.ToString()))
                    {
                        // Coins 10, 15 and 20 are shown as three of a kind of sprites 4, 3 and 2.
                        case 10:
                            spriteSlots.Add("4" + '*' + "4" + '*'  + "4");
                            break;
                        case 15:
                            spriteSlots.Add("3" + '*' + "3" + '*'  + "3");
                            break;
                        case 20:
                            spriteSlots.Add("2" + '*' + "2" + '*'  + "2");
                            break;

                    }
                    break;
            }
        }

    }
}

[ActionCategory("KillBoss3Q_Actions")]
public class KillBossSubBossHP3Q : KillBossActionBase
{
    private UIGrid gridLive;

    public override void OnEnter()
    {
        base.OnEnter();

        if (liveObjs != null)
        {
            var liveCount = 0;
            // A negative HP is clamped to zero, so the loop never starts below index 0.
            if (currentHp < 0)
            {
                liveCount = 0;
            }
            else
            {
                liveCount = currentHp;
            }

            // Hearts are greyed from the last one down to index liveCount. Example: 5 hearts and
            // currentHp 2 change indices 4, 3 and 2. Hearts below liveCount are left as they are.
            for (var i = liveObjs.Count - 1; i >= liveCount; i--)
            {
                liveObjs[i].GetComponent<UISprite>().spriteName = "heartless";
            }
        }
            
        

        Finish();
    }

    
}


[ActionCategory("KillBoss3Q_Actions")]
public class KillBossUpdateResult3Q : KillBossActionBase
{
    [RequiredField, CheckForComponent(typeof(UILabel))]

    public FsmGameObject resultText;

    public override void OnEnter()
    {
        base.OnEnter();

        // The total is written only when the label is empty, so text that is already there is
        // kept.
        if (resultText.Value.GetComponent<UILabel>().text == string.Empty)
        {
            resultText.Value.GetComponent<UILabel>().text = GameState.FormatLong(totalWinChip);
        }

        Finish();
    }
}


[ActionCategory("KillBoss3Q_Actions")]
public class KillBossUpdateSpinId3Q : KillBossActionBase
{
    public UILabel lbSpinCount; // show current free spin times
    public override void OnEnter()
    {
        base.OnEnter();

        //reducing the free spin times
        remainingTimes -= 1;

        // This label shows the count after the decrement above, so the first spin shows 9 out of
        // 10.
        lbSpinCount.text = remainingTimes.ToString();

        // +1 for spinId  then we can starting next spin effect
        spinId += 1;

        Finish();
    }

}
