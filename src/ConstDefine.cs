/// <summary>
/// Constants the tutorial tables and buttons refer to.
/// </summary>
static class ConstDefine
{
    public static class TutorialTableIconType
    {
        /// <summary>
        /// The picture icons of the interface (EventButton.MenuIcon.interFace); while the tutorial
        /// locks them they are tinted as a whole.
        /// </summary>
        public const EventButton.MenuIcon PICID = EventButton.MenuIcon.interFace;
    }
}
