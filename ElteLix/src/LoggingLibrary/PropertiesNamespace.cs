// EventEntrySchema imports this namespace of the logging library's resources; it holds none of
// the types the library uses, so it is declared here for the import to resolve.
namespace ElteLix.LoggingLibrary.Properties { }
