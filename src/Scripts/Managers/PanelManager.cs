/*
 * Switches the UI between panels by toggling their active state. ShowHomePanel, ShowHUDPanel,
 * ShowGameOverPanel and ShowShopPanel each turn on their panel and turn off the other three of
 * home, HUD, game over and shop. Settings, buy-coin, pause and coming-soon are overlays that only
 * turn themselves on. CloseAllPanel hides every panel, and the story panel uses it to take the
 * whole screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour {
    public GameObject homePanel;
    public GameObject settingsPanel;
    public GameObject hudPanel;
    public GameObject gameOverPanel;
    public GameObject shopPanel;
    public GameObject buyCoinPanel;
    public GameObject pausePanel;
    public GameObject story1Panel;
    public GameObject comingSoonPanel;
    public GameObject welcomeText;

    public void ShowHomePanel () {
        homePanel.SetActive(true);
        hudPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        shopPanel.SetActive(false);
    }

    public void ShowSettingsPanel () {
        settingsPanel.SetActive(true);
    }

    public void ShowHUDPanel () {
        hudPanel.SetActive(true);
        homePanel.SetActive(false);
        gameOverPanel.SetActive(false);
        shopPanel.SetActive(false);
        // Only the HUD switch also hides pause, so going back to play clears the pause overlay.
        pausePanel.SetActive(false);
    }

    public void ShowGameOverPanel () {
        gameOverPanel.SetActive(true);
        hudPanel.SetActive(false);
        homePanel.SetActive(false);
        shopPanel.SetActive(false);
    }

    public void ShowShopPanel () {
        shopPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        homePanel.SetActive(false);
        hudPanel.SetActive(false);
    }

    public void ShowBuyCoinPanel () {
        buyCoinPanel.SetActive(true);
    }

    public void CloseBuyCoinPanel () {
        buyCoinPanel.SetActive(false);
    }

    public void ShowPausePanel () {
        pausePanel.SetActive(true);
    }

    public void ShowStory1Panel () {
        CloseAllPanel();
        story1Panel.SetActive(true);
    }

    public void ShowComingSoonPanel () {
        comingSoonPanel.SetActive(true);
    }

    public void CloseAllPanel () {
        homePanel.SetActive(false);
        settingsPanel.SetActive(false);
        hudPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        shopPanel.SetActive(false);
        buyCoinPanel.SetActive(false);
        pausePanel.SetActive(false);
        story1Panel.SetActive(false);
        comingSoonPanel.SetActive(false);
    }

    public void ShowWelcomeText (string text) {
        // welcomeText must carry a UI Text component; the text is set before activation.
        welcomeText.GetComponent<Text>().text = text;
        welcomeText.SetActive(true);
    }
}
