/*
 * Shows a level's details panel: up to goalImages.Length goal pictures, the day name, the score
 * list and the powerup buttons. The invite and login buttons follow the Facebook login state. Play
 * opens an energy popup when energy is empty; otherwise it sets the level id and runs the play
 * callback once. Close hides the panel; once hidden, the score list is cleared and the close
 * callback runs once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILevelInfo: TweenVisible
{
    public Text levelNameDisplay;
    public Image[] goalImages;
    
    public UIPurchaseScreen purchaseScreen;
    public UIPowerupMenuButton[] powerupButtons;
    public UIEnergyPopup energyPopup;
    public TweenVisible backgroundDim;

    public UIScoreList scoreList;

    public GameObject inviteButton;
    public GameObject loginButton;

    protected LevelInfo _level;
    protected Action _playCallback;
    protected Action _closeCallback;

    protected override void Awake()
    {
        base.Awake();

        // Subscribed in Awake and removed in OnDestroy, so the buttons track login changes whether
        // or not the panel is showing.
        GRFacebook.onLoggedIn += RefreshButtons;
        GRFacebook.onLoggedOut += RefreshButtons;
    }

    private void OnDestroy()
    {
        GRFacebook.onLoggedIn -= RefreshButtons;
        GRFacebook.onLoggedOut -= RefreshButtons;
    }

    public void Show(LevelInfo l, IGoal[] goals, Action onPlayClicked, Action onCloseClicked, bool dimBackground = false)
    {
        for(int i = 0; i < goalImages.Length; i++)
        {
            if(i >= goals.Length)
            {
                goalImages[i].gameObject.SetActive(false);

                continue;
            }

            goalImages[i].gameObject.SetActive(true);

            goalImages[i].sprite = goals[i].largeSprite;
        }

        _level = l;

        // Indices are zero-based, so index 0 displays "Day 1".
        levelNameDisplay.text = "Day " + (_level.index + 1);
        
        _playCallback = onPlayClicked;
        _closeCallback = onCloseClicked;
        // The score list takes the levels-directory entry at the same index as this level.
        scoreList.SetLevel(_TEMP_Progress.levelsDirectory.levels[_level.index]);

        if(dimBackground)
        {
            backgroundDim.Show();
        }

        RefreshButtons();
        
        Show();
        // Button i is paired with powerup i, so the powerups must hold at least as many entries as
        // there are buttons.
        for(int i = 0; i < powerupButtons.Length; i++)
        {
            powerupButtons[i].Initialize(this, _TEMP_Progress.powerups[i]);
        }
    }

    public void Play()
    {
        // With no energy, the panel stays open and the play callback stays stored for a later
        // attempt.
        if(_TEMP_Progress.energy.energyEmpty)
        {
            energyPopup.Show(false);
            return;
        }

        LevelConfig.levelId = _level.levelId;

        Action callback = _playCallback;
        _playCallback = null;

        if(callback != null)
        {
            callback();
        }
    }

    public void Close()
    {
        backgroundDim.Hide();

        Hide(OnClosed);
    }

    public void ShowPurchaseWindow(CollectablePowerup powerup)
    {
        purchaseScreen.Show(powerup, OnPurchaseItem);
    }

    public void InviteFriends()
    {
        SZ3Facebook.InviteFriendsDialogue();
    }

    protected void OnPurchaseItem(CollectablePowerup powerup)
    {
        // Every powerup button is told of each purchase.
        for(int i = 0; i < powerupButtons.Length; i++)
        {
            powerupButtons[i].OnItemPurchased(powerup);
        }
    }

    protected void OnClosed()
    {
        scoreList.ClearLevel();

        Action callback = _closeCallback;
        _closeCallback = null;

        if(callback != null)
        {
            callback();
        }
    }

    protected void RefreshButtons()
    {
        bool loggedIn = GRFacebook.loggedIn;
        inviteButton.SetActive(loggedIn);
        loginButton.SetActive(!loggedIn);
    }
}
