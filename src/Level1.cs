public class Level1 : Row3Game
{
    protected override void Start()
    {
        base.Start();
        // Replaces the base setup with five entries, all false.
        this._scrollDirection = new bool[5];
    }
}
