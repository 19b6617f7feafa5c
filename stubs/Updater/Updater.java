// Stand-in for the Launchie updater (updater.jar): java -jar updater.jar <name> <exe path> <pid> <debug> [<admin>]
// Waits for the program to end, then copies the files extracted under __patch/<n>/ over the program's folder.
import java.io.IOException;
import java.nio.file.*;
import java.util.stream.Stream;

public class Updater {
	public static void main(String[] args) throws IOException {
		if (args.length < 3) {
			System.err.println("usage: java -jar updater.jar <name> <exe path> <pid> <debug> [<admin>]");
			System.exit(2);
		}
		boolean debug = args.length > 3 && args[3].equals("1");
		ProcessHandle.of(Long.parseLong(args[2])).ifPresent(p -> p.onExit().join());
		Path root = Paths.get("").toAbsolutePath();
		Path patches = root.resolve("__patch");
		if (!Files.isDirectory(patches)) {
			return;
		}
		try (Stream<Path> dirs = Files.list(patches).sorted()) {
			for (Path dir : (Iterable<Path>) dirs::iterator) {
				try (Stream<Path> files = Files.walk(dir)) {
					for (Path f : (Iterable<Path>) files::iterator) {
						if (!Files.isRegularFile(f) || f.getFileName().toString().equals("patch.zip")) {
							continue;
						}
						Path to = root.resolve(dir.relativize(f).toString());
						Files.createDirectories(to.getParent());
						Files.copy(f, to, StandardCopyOption.REPLACE_EXISTING);
						if (debug) {
							System.out.println(args[0] + ": updated " + root.relativize(to));
						}
					}
				}
			}
		}
	}
}
