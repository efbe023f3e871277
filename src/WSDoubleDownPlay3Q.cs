/*
 * Plays one double-down round on the player's last win. In room 0 the round is simulated on the
 * device with a 70% win chance, and chips and the round counter are kept in PlayerPrefs. Every
 * other room sends a service request, and the result comes back through the overridden result
 * handlers. Both paths update lastWinChip, Round and GirlSpriteName, then fire winEvent or
 * loseEvent.
 */
using System.Collections;
using UnityEngine;

using HutongGames.PlayMaker;
using System;

[ActionCategory("WebSocket")]
public class WSDoubleDownPlay3Q : WSBase 
{
    [RequiredField]
    public FsmString Choice;

    [RequiredField]
    public FsmString WinChip;

    [RequiredField]
    public FsmInt Round;
    [RequiredField]
    public FsmString GirlSpriteName;

    [RequiredField]
    public FsmEvent winEvent;
    [RequiredField]
    public FsmEvent loseEvent;
    [RequiredField]
    public FsmEvent failEvent;

    int _choice;

    int[] _zPig = { 5, 10, 15, 20, 25, 30, 35 }; //7
    int[] _zLobster = { 50, 55, 60, 65, 70, 75, 80, 85 }; //8

    public override void OnEnter()
    {
        if (gameState.roomId == 0)
        {
            //for free round
            gameState.userInfo.chips -= gameState.lastWinChip;
            // PlayerPrefs only stores ints here, so the long chip count is cast down before it is
            // saved.
            PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);

            // The round counter is read, incremented and saved back, so it keeps growing across
            // free rounds. A missing key reads as 0, so the first round is 1.
            int r = PlayerPrefs.GetInt("RoundDD");
            gameState.roundDoubleDown = r + 1;
            Round.Value = gameState.roundDoubleDown;
            PlayerPrefs.SetInt("RoundDD", Round.Value);

            //% win is 70/100 lose is 30/100
            int rd = UnityEngine.Random.Range(0, 100);
            // Random.Range(0, 100) returns 0 to 99, and 70 of those values win.
            if (rd < 70)
            {
                WinChip.Value = (gameState.lastWinChip * 2).ToString();

                gameState.lastWinChip = long.Parse(WinChip.Value);
                gameState.userInfo.chips += gameState.lastWinChip;
                PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);

                if (Choice.Value == "Pig")
                    GetGirlColor(isPig: true);
                else
                    GetGirlColor(isPig: false);

                // After doubling, lastWinChip / 2 gives back the original stake for the analytics
                // event.
                DeltaDNAManager.PlayerBetDoubleDown(GameState.ConvertRoomIdToWS(gameState.roomId), Round.Value, gameState.lastWinChip / 2, 
                    gameState.lastWinChip, gameState.userInfo.chips);
                //Fire Event Win
                Fsm.Event(winEvent);
                Finish();
            }
            else
            {
                // On a loss the sprite shows the side the player did not pick. Any choice other
                // than "Pig" counts as the other side.
                if (Choice.Value == "Pig")
                    GetGirlColor(isPig: false);
                else
                    GetGirlColor(isPig: true);

                DeltaDNAManager.PlayerBetDoubleDown(GameState.ConvertRoomIdToWS(gameState.roomId), Round.Value, 
                    gameState.lastWinChip, 0, gameState.userInfo.chips);

                WinChip.Value = "0";
                // Setting lastWinChip to zero ends the chain, so a later double-down has nothing
                // to stake.
                gameState.lastWinChip = 0;

                //Fire Event Lose
                Fsm.Event(loseEvent);
                Finish();
            }
            Finish();
        }
        else
        {
            // Pig is sent as 0 and any other choice as 1. service is set before base.OnEnter runs.
            _choice = Choice.Value == "Pig" ? 0 : 1;
            service = "DoubleDownPlay/" + gameState.userInfo.token + "/" + gameState.doubledownId + "/" + _choice;
            base.OnEnter();
        }
    }
    
    protected override void ProcessIOError(string error)
    {
        DeltaDNAManager.Error(GameState.ConvertRoomIdToWS(gameState.roomId), error, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
        MessageBox.ShowNotification(error);
        Fsm.Event(failEvent);
    }
    
    protected override void ProcessErrorResult(int code, string message)
    {
        DeltaDNAManager.Error(GameState.ConvertRoomIdToWS(gameState.roomId), code, message, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
        MessageBox.ShowNotification(message);
        Fsm.Event(failEvent);
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        if (result != null)
        {
            if (result.Contains("chips"))
            {
                // Only a response that has "chips" is handled. A null result or one without that
                // key fires no event and just finishes.
                gameState.userInfo.chips = long.Parse(result["chips"].ToString());
                WinChip.Value = result["win"].ToString();
                // The analytics call goes before lastWinChip is overwritten, so it records the
                // previous stake next to the new win.
                DeltaDNAManager.PlayerBetDoubleDown(GameState.ConvertRoomIdToWS(gameState.roomId), Round.Value, gameState.lastWinChip,
                    long.Parse(WinChip.Value), gameState.userInfo.chips);
                gameState.lastWinChip = long.Parse(WinChip.Value);

                Round.Value = int.Parse(result["round"].ToString());
                gameState.roundDoubleDown = Round.Value;

                // A returned win above zero counts as a win. Zero or less counts as a loss.
                if (long.Parse(WinChip.Value) > 0)
                {
                    if (Choice.Value == "Pig")
                        GetGirlColor(isPig: true);
                    else
                        GetGirlColor(isPig: false);

                    Fsm.Event(winEvent);
                    Finish();
                }
                else
                {
                    if (Choice.Value == "Pig")
                        GetGirlColor(isPig: false);
                    else
                        GetGirlColor(isPig: true);

                    Fsm.Event(loseEvent);
                    Finish();
                }
            }
        }

        Finish();
    }

    void GetGirlColor(bool isPig)
    {
        // The colour stands for the side that came out. The callers pass isPig as the winning
        // side, so a Pig pick that wins gives "green" and a Pig pick that loses gives "red".
        if (isPig)
            GirlSpriteName.Value = "green";
        else
            GirlSpriteName.Value = "red";
    }
}
