namespace Constants
{
    public delegate void BasicDelegate();

    public delegate void IntDelegate(int value);
}
