namespace Global
{
    public enum Nations
    {
        KOREA,
        USA,
        TAIWAN,
        JAPAN,
        NONE,
    }

    // The value is sent to the server as the client language.
    public enum Language
    {
        KOREAN,
        ENGLISH,
        TAIWANESE,
        JAPANESE,
        GERMAN,
        SPANISH,
        NONE,
    }

    public static class Nation
    {
        public const Nations Korea = Nations.KOREA;
    }
}
