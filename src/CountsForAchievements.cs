/// <summary>
/// Read-only indexed list of counts, plus a search that returns a count's index.
/// </summary>
interface CountsForAchievements {
    int Length { get; }
    int this[int index] { get; }
    int IndexOfCount(int count);
}
