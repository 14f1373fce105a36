namespace SmartRoomFinder
{
    /// <summary>
    /// What an address book entry stands for in the finder.
    /// </summary>
    public enum AddressMode
    {
        Room
    }
}
