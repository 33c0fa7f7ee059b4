/// <summary>
/// The skill a projectile belongs to; no skill uses it yet.
/// </summary>
public class SkillUnit
{
}
