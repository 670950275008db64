/// <summary>
/// Sets slot level 2 before the base setup, then makes only the fifth scroll direction true.
/// </summary>
public class Level2 : Row3Game
{
    protected override void Awake()
    {
        GameUtil.Instance.slotLevel = 2;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        this._scrollDirection = new bool[]
		{
			false,
			false,
			false,
			false,
			true
		};
    }
}
