namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// Families of spec types a reward can be checked against; each has the value of the spec
    /// type that stands for the family.
    /// </summary>
    public enum SpecGroupType
    {
        Unit = SpecType.Unit,
    }
}
