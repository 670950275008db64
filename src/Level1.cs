public class Level1 : Row3Game
{
    protected override void Awake()
    {
        // Set before base.Awake so the shared setup sees level 1, also after level 2 was played.
        GameUtil.Instance.slotLevel = 1;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Replaces the base setup with five entries, all false.
        this._scrollDirection = new bool[5];
    }
}
