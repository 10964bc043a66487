/*
 * Holds the named CSS class strings that can be given as the Class parameter of the modal
 * components.
 */
namespace com.evrivo.lib.modals.GenericModals
{
	public static class ModalClasses
	{
		public static string SmallModal = "smallModal";

		public static string MediumModal = "mediumModal";

		public static string MediumPlusModal = "mediumPlusModal";

		public static string LargeModal = "largeModal";

		public static string FullScreenModal = "FullScreenModal";
	}
}
