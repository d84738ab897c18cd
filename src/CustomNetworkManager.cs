/*
 * Extends the UNet NetworkManager so one persistent instance runs a custom connection config and
 * turns a stopped or dropped connection into a game outcome. OnStopClient and the message-33
 * handler added for each new connection share one rule: a waiting or running match is won by the
 * remaining player, and otherwise the 1vs1 panel shows a busy reply. When MultiplayerManager's
 * quit flag is set, the host is stopped instead and the quit panel is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

[NetworkSettings (channel = 0, sendInterval = 0.1f)]
public class CustomNetworkManager : NetworkManager {
    public static CustomNetworkManager instance;

    private void Awake () {
        // The first instance wins, and a later copy is destroyed at once. The lines below still
        // run and reapply the settings to the surviving instance.
        if ( instance == null ) {
            instance = this;
        } else {
            DestroyImmediate (gameObject);
        }
        NetworkManager.singleton = instance;
        // customConfig must be true for the connectionConfig values below to be used when the host
        // or client starts.
        instance.customConfig = true;
        instance.connectionConfig.IsAcksLong = true;
        instance.connectionConfig.MaxSentMessageQueueSize = 1024;
        instance.connectionConfig.MaxCombinedReliableMessageCount = 10;
    }

    void Start () {

    }


    public override void OnStartClient ( NetworkClient client ) {
        base.OnStartClient (client);
    }

    public override void OnMatchCreate ( bool success, string extendedInfo, UnityEngine.Networking.Match.MatchInfo matchInfo ) {
        base.OnMatchCreate (success, extendedInfo, matchInfo);
    }

    public override void OnStopHost () {
        base.OnStopHost ();
    }

    public override void OnStopServer () {
        base.OnStopServer ();
    }

    IEnumerator LoadScene () {

        SoundController.instance.PlayPos ( );
        MultiplayerManager.instance.quitPanel.gameObject.SetActive (true);
        // The realtime wait still elapses while Time.timeScale is 0, and timeScale is then
        // restored to 1.
        yield return new WaitForSecondsRealtime (0.1f);
        Time.timeScale = 1f;
    }

    public override void OnStopClient () {
        base.OnStopClient ();
        // A set quit flag shows the quit panel. Any other stop marks the opponent as disconnected.
        if ( MultiplayerManager.instance.quit ) {

            StartCoroutine (LoadScene ( ));
        } else {
            // Mid-match, the local player wins and Reward runs. Outside a match, the 1vs1 panel
            // swaps its first child's two children, and p2Panel's ninth child shows a busy reply.
            if ( GameManager.instance.gameState == GameState.Wait ||
          GameManager.instance.gameState == GameState.Playing ) {
                MultiplayerManager.instance.p2Disconnected = true;
                GameManager.instance.gameState = GameState.Win;
                MultiplayerManager.instance.Reward ( );
            } else {

                MultiplayerManager.instance.in1vs1Panel.gameObject.SetActive (true);
                MultiplayerManager.instance.in1vs1Panel.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
                MultiplayerManager.instance.in1vs1Panel.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
                MultiplayerManager.instance.p2Panel.transform.GetChild (0).GetChild (8).gameObject.SetActive (true);
                MultiplayerManager.instance.p2Panel.transform.GetChild (0).GetChild (8).GetChild (0).GetComponent<UnityEngine.UI.Text> ( ).text = "Sorry, I am busy";
            }
        }
    }

    public override void OnDropConnection ( bool success, string extendedInfo ) {
        base.OnDropConnection (success, extendedInfo);
    }

    public override void OnSetMatchAttributes ( bool success, string extendedInfo ) {
        base.OnSetMatchAttributes (success, extendedInfo);
        // StopHost runs only when quitting, so attribute updates during normal play keep the host
        // up.
        if ( MultiplayerManager.instance.quit ) {
            instance.StopHost ( );
        }
    }

    public override void OnServerAddPlayer ( NetworkConnection conn, short playerControllerId ) {
        base.OnServerAddPlayer (conn, playerControllerId);
        // Handlers are registered per connection each time a player is added. Ids 34, 35 and 36
        // have empty bodies, so those messages are received and ignored.
        conn.RegisterHandler (34, msg => {
        });
        // Message 33 applies the same outcome rule as the non-quit branch of OnStopClient, so keep
        // the two in step when changing either.
        conn.RegisterHandler (33, msg => {
            if ( GameManager.instance.gameState == GameState.Wait ||
        GameManager.instance.gameState == GameState.Playing ) {
                MultiplayerManager.instance.p2Disconnected = true;
                GameManager.instance.gameState = GameState.Win;
                MultiplayerManager.instance.Reward ( );
            } else {
                MultiplayerManager.instance.in1vs1Panel.transform.gameObject.SetActive (true);
                MultiplayerManager.instance.in1vs1Panel.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
                MultiplayerManager.instance.in1vs1Panel.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
                MultiplayerManager.instance.p2Panel.transform.GetChild (0).GetChild (8).gameObject.SetActive (true);
                MultiplayerManager.instance.p2Panel.transform.GetChild (0).GetChild (8).GetChild (0).GetComponent<UnityEngine.UI.Text> ( ).text = "Sorry, I am busy";
            }

        });
        conn.RegisterHandler (35, msg => {
        });
        conn.RegisterHandler (36, msg => {
        });
    }

    void Update () {

    }
}
