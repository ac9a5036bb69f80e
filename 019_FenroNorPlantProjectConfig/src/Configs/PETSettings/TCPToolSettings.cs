namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// Settings of the TCP tool, part of the PET settings version 2. The first commit reads and
    /// writes none of its values, so it holds none: any two compare equal.
    /// </summary>
    public class TCPToolSettings
    {
        public TCPToolSettings Clone(bool makeSaveCopy = false)
        {
            return new TCPToolSettings();
        }

        public override bool Equals(object second) => second is TCPToolSettings;

        public override int GetHashCode() => 7;

        public static bool operator ==(TCPToolSettings first, TCPToolSettings second) => Equals(first, second);

        public static bool operator !=(TCPToolSettings first, TCPToolSettings second) => !Equals(first, second);
    }
}
