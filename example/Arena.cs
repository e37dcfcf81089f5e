// The example host's level scenes (written with the arena issue).
static class Arena
{
    public static void Build() { }
}
