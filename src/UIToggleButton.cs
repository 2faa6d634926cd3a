/// <summary>
/// Button that flips its selected state on each click before the base click runs. Awake sets the
/// state from defaultSelected through the virtual setter, so subclasses redraw from the start.
/// </summary>
public class UIToggleButton : UIButton
{
    public bool defaultSelected;

    protected bool _selected;

    public virtual bool selected
    {
        get
        {
            return _selected;
        }

        set
        {
            _selected = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        selected = defaultSelected;
    }

    protected override void OnClick()
    {
        selected = !_selected;

        base.OnClick();
    }
}
