/*
 * Concrete word-tracking component; all of its logic comes from its abstract base.
 */
namespace Vuforia {
public class WordBehaviour : WordAbstractBehaviour
{

}
}
