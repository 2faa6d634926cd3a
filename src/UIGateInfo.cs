/*
 * Shows a panel for one of a gate's three levels and decides whether that level can be played now,
 * from the energy system and skip currency passed to Initialize. Initialize must run before Show
 * or Update, because both read those stored references. Show stores the gate, its level and three
 * callbacks. Play, a pass through OnPassed and a close through OnClosed each take their own
 * callback, clear all three, then invoke it, so at most one of them fires for each Show. Update
 * rechecks availability every frame, and a change of the current level elsewhere closes the
 * visible panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGateInfo: TweenVisible
{
    public GameObject level0Marker;
    public GameObject level1Marker;
    public GameObject level2Marker;

    public UIDateTime waitTime;

    public GameObject playButton;
    public TweenVisible backgroundDim;

    public Text cost;

    protected Action _playCallback;
    protected Action _passCallback;
    protected Action _closeCallback;

    protected EnergySystem _gateEnergy;
    protected CurrencyItem _gateSkip;
    protected GateInfo _currentGate;
    protected int _currentGateLevel;

    /// <summary>
    /// Cached result of the last RefreshLevelAvailable. Update compares it with the energy state to
    /// detect when energy empties or refills.
    /// </summary>
    protected bool _levelAvailable = false;

    protected override void Start()
    {
        base.Start();

        // Subscribed here and removed in OnDestroy, so a change of current level can close a panel
        // that is still open.
        _TEMP_Progress.progress.onCurrentLevelChanged += OnCurrentLevelChanged;
    }

    private void OnDestroy()
    {
        _TEMP_Progress.progress.onCurrentLevelChanged -= OnCurrentLevelChanged;
    }

    private void Update()
    {
        // The cache is stale exactly when "available" equals "energy empty". For example, it is
        // cached true while energy is now empty, or cached false after energy has refilled. Only
        // then are the label position, text and play button recomputed.
        if(_levelAvailable == _gateEnergy.energyEmpty)
        {
            RefreshLevelAvailable();
        }

        if(!_levelAvailable)
        {
            // While the level is locked, the countdown is redrawn every frame from the recharge
            // timer.
            waitTime.UpdateTime(_gateEnergy.rechargeTimer);
        }
    }

    /// <summary>
    /// gateLevel selects which of the gate's three levels is current; markers for every earlier level
    /// are lit, so gateLevel 2 lights markers 0 and 1.
    /// </summary>
    public void Show(GateInfo g, int gateLevel, Action onPlay, Action onPass, Action onClose, bool dimBackground = false)
    {
        _playCallback = onPlay;
        _passCallback = onPass;
        _closeCallback = onClose;

        _currentGate = g;
        _currentGateLevel = gateLevel;

        // Marker k is active only when gateLevel exceeds k, so gateLevel 0 leaves all three dark.
        level0Marker.SetActive(_currentGateLevel > 0);
        level1Marker.SetActive(_currentGateLevel > 1);
        level2Marker.SetActive(_currentGateLevel > 2);

        if (dimBackground)
        {
            backgroundDim.Show();
        }

        // Must follow storing _currentGateLevel, because the wait-time label is moved onto that
        // level's marker.
        RefreshLevelAvailable();

        Show();
    }

    public void Initialize(EnergySystem e, CurrencyItem c)
    {
        _gateEnergy = e;
        _gateSkip = c;

        cost.text = c.refillCost.ToString();

        waitTime.SetPrefix("Next" + Environment.NewLine + "Level:" + Environment.NewLine);
    }

    public void Play()
    {
        // Play is refused while energy is empty, which matches the hidden play button.
        if(!_levelAvailable)
        {
            return;
        }

        // A level outside 0..2 leaves LevelConfig.levelId unchanged but still runs the play
        // callback.
        switch(_currentGateLevel)
        {
            case 0:
            {
                LevelConfig.levelId = _currentGate.level0.levelId;
                break;
            }
            case 1:
            {
                LevelConfig.levelId = _currentGate.level1.levelId;
                break;
            }
            case 2:
            {
                LevelConfig.levelId = _currentGate.level2.levelId;
                break;
            }
        }

        // The callback is copied before all three are cleared, so it runs once and no pass or
        // close callback from this showing can fire later.
        Action callback = _playCallback;
        _playCallback = null;
        _passCallback = null;
        _closeCallback = null;

        if(callback != null)
        {
            callback();
        }
    }

    public void Purchase()
    {
        // If the skip cannot be bought, the persistent purchase menu opens with the refill cost,
        // and the gate panel stays open with its callbacks intact.
        if(!_gateSkip.Purchase())
        {
            UIPersistentElements.instance.iapMenu.Show(_gateSkip.refillCost, null, false);

            return;
        }

        // The pass is recorded first. The pass callback runs only after the hide tween ends,
        // through OnPassed.
        _TEMP_Progress.progress.PassCurrentGate();
        backgroundDim.Hide();

        Hide(OnPassed);
    }

    public void Invite()
    {
        // When not logged in, this only starts the login, so the player must press Invite again
        // afterwards.
        if(!GRFacebook.loggedIn)
        {
            SZ3Facebook.Login();

            return;
        }

        // A successful invite passes the gate the same way Purchase does. A failed one does
        // nothing and leaves the panel open.
        SZ3Facebook.Invite3FriendsDialogue(() => OnInviteFriendsSuccess(), () => OnInviteFriendsFailed());
    }

    public void Close()
    {
        backgroundDim.Hide();

        Hide(OnClosed);
    }

    protected void RefreshLevelAvailable()
    {
        _levelAvailable = !_gateEnergy.energyEmpty;

        // The label sits on the current level's marker. For any other level value it stays where
        // it was.
        switch(_currentGateLevel)
        {
            case 0:
            {
                waitTime.transform.position = level0Marker.transform.position;
                break;
            }
            case 1:
            {
                waitTime.transform.position = level1Marker.transform.position;
                break;
            }
            case 2:
            {
                waitTime.transform.position = level2Marker.transform.position;
                break;
            }
        }

        if(_levelAvailable)
        {
            waitTime.SetText("Play");
        }
        else
        {
            waitTime.UpdateTime(_gateEnergy.rechargeTimer);
        }

        playButton.SetActive(_levelAvailable);
    }

    protected void OnInviteFriendsSuccess()
    {
        _TEMP_Progress.progress.PassCurrentGate();
        backgroundDim.Hide();

        Hide(OnPassed);
    }

    protected void OnInviteFriendsFailed()
    {        
    }

    protected void OnPassed()
    {
        Action callback = _passCallback;
        _playCallback = null;
        _passCallback = null;
        _closeCallback = null;

        if(callback != null)
        {
            callback();
        }
    }

    protected void OnClosed()
    {
        Action callback = _closeCallback;
        _playCallback = null;
        _passCallback = null;
        _closeCallback = null;

        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Closes the panel only when it is visible, has a gate, and the current level has moved away
    /// from that gate's level.
    /// </summary>
    protected void OnCurrentLevelChanged()
    {
        if(!visible)
        {
            return;
        }

        if(_currentGate == null)
        {
            return;
        }

        if(_TEMP_Progress.progress.currentLevel != _currentGate.level)
        {
            Close();
        }
    }
}
