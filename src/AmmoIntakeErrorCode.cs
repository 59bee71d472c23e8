/// <summary>
/// Outcomes of an ammo intake check; no_issues is 0, so the default value means no issue.
/// </summary>
public enum AmmoIntakeErrorCode
{
	no_issues,
	not_linked_to_an_ammo_controller,
	no_shell_rack,
	not_linked_to_a_node,
	controller_has_no_shell,
	not_yet_ready_to_load,
	cannot_afford_shell,
	clip_firing,
	no_space_in_rack,
	waiting_for_next_check
}
