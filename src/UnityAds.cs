/*
 * Offers a rewarded video through Unity Ads. Update checks every frame whether the
 * "incentivizedZone" placement is ready and shows either the free button or its locked version.
 * getNm plays the ad and, only when it is watched to the end, sends the player one nanometal
 * through SendMessage.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

    private string gameId = "YOUR_GAME_ID";
    private bool isReady;
    public GameObject freeButton;
    public GameObject freeButtonLock;
    public Player player;

    void Start() {
        Advertisement.Initialize(gameId, false);
    }

    void Update() {
        if (Advertisement.isReady("incentivizedZone")) {
            isReady = true;
            freeButton.SetActive(true);
            freeButtonLock.SetActive(false);
        }
        else {
            isReady = false;
            freeButton.SetActive(false);
            freeButtonLock.SetActive(true);
        }
    }

    public void getNm() {

        // Uses the readiness recorded in the latest Update.
        if (isReady) {
            Advertisement.Show("incentivizedZone", new ShowOptions {
                pause = true,
                resultCallback = result => {
                    // Skipped or failed ads give no reward.
                    if (result == ShowResult.Finished) {
                        player.SendMessage("SetBalance", new Message(gameObject, new Sum(1, Currency.Nanometal)), SendMessageOptions.DontRequireReceiver);
                    }
                }
            });
        }
    }
}
