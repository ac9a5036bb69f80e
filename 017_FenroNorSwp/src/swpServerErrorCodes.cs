namespace FenroNor.Swp
{
	/// <summary>
	/// HTTP status codes that the activation server answers with. The 21x codes are the ones that
	/// <see cref="StatusCode"/> numbers alike (210 invalid serial, 213 unknown serial, 214 activated on
	/// another machine, 215 swapped activation elsewhere, 217 licence not active).
	/// </summary>
	public enum swpServerErrorCodes
	{
		LicenseActivatedOk = 200,
		SerialNumberNotValid = 210,
		SerialNumberNotRecognized = 213,
		InvalidHardwareId = 214,
		HardwareIdNotAllowed = 215,
		LicenseNotActivated = 217
	}
}
