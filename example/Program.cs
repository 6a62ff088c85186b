/*
 * Simulates the requested number of days, default 3, printing state after each.
 */
using System;
using VF.Settlement.Example;

int days = args.Length > 0 && int.TryParse(args[0], out int parsed) ? parsed : 3;
var start = new SettlementStart();
start.Build();
start.RunDays(days, p_day => Console.WriteLine(start.StateLine()));
