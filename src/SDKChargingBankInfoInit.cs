/*
 * Fills the bank detail panel for the bank key passed in the event string data. It picks a logo
 * sprite and reads the bank name and its instruction text from the loaded config lines. Each case
 * reads two consecutive entries of gameState.eachLine, name first and info second, so those lines
 * must already be loaded. A key that is not listed leaves the sprite and labels unchanged, but the
 * logo is still resized and the action still finishes.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKChargingBankInfoInit : ActionBase 
{
    [RequiredField]
    public UISprite spriteLogo;

    [RequiredField]
    public UILabel lbBank;

    [RequiredField]
    public UILabel lbInfo;

    public override void OnEnter()
    {
        base.OnEnter();
        switch (Fsm.EventData.StringData)
        {
            case "vietcombank":
                spriteLogo.spriteName = "vietcombank";
                lbBank.text = gameState.eachLine[90];
                // The config lines hold line breaks as a literal backslash-n pair, and Replace
                // turns each pair into a real newline so the info label wraps.
                lbInfo.text = gameState.eachLine[91].Replace("\\n", "\n");
                break;
            case "vietinbank":
                spriteLogo.spriteName = "vietinbank";
                lbBank.text = gameState.eachLine[93];
                lbInfo.text = gameState.eachLine[94].Replace("\\n", "\n");
                break;
            case "agribank":
                spriteLogo.spriteName = "agribank";
                lbBank.text = gameState.eachLine[96];
                lbInfo.text = gameState.eachLine[97].Replace("\\n", "\n");
                break;
            case "techcombank":
                spriteLogo.spriteName = "techcombank";
                lbBank.text = gameState.eachLine[99];
                lbInfo.text = gameState.eachLine[100].Replace("\\n", "\n");
                break;
            case "bidv":
                // The sprite name here is upper case while the key is lower case, so the atlas
                // entry must use this spelling.
                spriteLogo.spriteName = "BIDV";
                lbBank.text = gameState.eachLine[102];
                lbInfo.text = gameState.eachLine[103].Replace("\\n", "\n");
                break;
            case "dongabank":
                spriteLogo.spriteName = "dongabank";
                lbBank.text = gameState.eachLine[105];
                lbInfo.text = gameState.eachLine[106].Replace("\\n", "\n");
                break;
            case "sacombank":
                spriteLogo.spriteName = "sacombank";
                lbBank.text = gameState.eachLine[125];
                lbInfo.text = gameState.eachLine[126].Replace("\\n", "\n");
                break;
            case "mbbank":
                spriteLogo.spriteName = "mbbank";
                lbBank.text = gameState.eachLine[128];
                lbInfo.text = gameState.eachLine[129].Replace("\\n", "\n");
                break;
            case "scb":
                spriteLogo.spriteName = "scb";
                lbBank.text = gameState.eachLine[131];
                lbInfo.text = gameState.eachLine[132].Replace("\\n", "\n");
                break;
        }

        // Resizes the widget to the chosen sprite's native pixel size after the sprite swap.
        spriteLogo.MakePixelPerfect();
        Finish();
    }
}
