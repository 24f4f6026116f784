// Stand-in for XorInt, the anti-cheat int of the game's plug-ins: kept as a plain int.
public struct XorInt
{
    private int _value;

    public static implicit operator int(XorInt x) { return x._value; }
    public static implicit operator XorInt(int value) { return new XorInt { _value = value }; }
    public override string ToString() { return _value.ToString(); }
}
