namespace Structure
{
    public enum UpDownType : int
    {
        BestFit = 0,    //entfallen als Parameter hier
        Rotation = 1,    //entfallen als Parameter hier
        UseDefaultValue = 2,    //entfallen als Parameter hier
    }
}
