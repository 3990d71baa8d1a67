using UnityEngine;

public class Global {
	// The store the build is published on: picks the game service and the receipts to restore.
	public static PublisherType en_publisher = PublisherType.Google;
}
